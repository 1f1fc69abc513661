using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CrossPromoManager : MonoBehaviour {

	public static CrossPromoManager instance;
	public Image plate;
	public string ID = "snoring";
	public string urlPromo = "https://promo.example/promo/CROSS_PROMO.json";

	private string urlTexture;
	private string urlLink;
	private string linkToCrossPromo;
	[HideInInspector]
	public int loaded;
	private LitJson.JsonData itemData;
	public GameObject ios;
	public GameObject android;
	[HideInInspector]
	public Animator ani;

	private int skipDays;

	public void Awake () {
		instance = this;
		ani = gameObject.GetComponent<Animator> ();
		ios.SetActive (false);
		android.SetActive (false);
		#if UNITY_IOS
		ios.SetActive (true);
		#else
		android.SetActive (true);
		#endif
	}

	public void Show () {
		StartCoroutine (c_Show ());
	}

	IEnumerator c_Show () {
		yield return new WaitForSecondsRealtime (1f);
		ani.SetInteger ("state", 1);
	}

	public void ManualUpdate () {
	}

	public void a_Hide () {
		gameObject.SetActive (false);
	}

	public void BT_Click () {
		Debug.Log ("BT_Click");
		Application.OpenURL(linkToCrossPromo);
	}

	public void BT_Close () {
		ani.SetInteger ("state", 2);
		GameManager.instance.SoundClick ();
	}

	public void Init () {
		StartCoroutine (Load());
	}

	IEnumerator Load () {
		WWW wwwGlob = new WWW (urlPromo);
		yield return wwwGlob;
		if (!string.IsNullOrEmpty (wwwGlob.error)) yield break;

		if (wwwGlob.isDone) {
			loaded++;
		}
		
		itemData = LitJson.JsonMapper.ToObject ((wwwGlob.text).ToString ());

		if (PlayerPrefs.GetString ("startDate") == string.Empty) {
			PlayerPrefs.SetString ("startDate", System.DateTime.Now.ToString ());
		}

		System.TimeSpan ts = System.DateTime.Now - System.DateTime.Parse (PlayerPrefs.GetString ("startDate"));

		#if UNITY_IOS
		bool isOn = false;
		isOn = (bool)itemData["CrossPromo"][ID]["active_ios"];
		skipDays = (int)itemData["CrossPromo"][ID]["skip_days_ios"];
		if (isOn && skipDays <= ts.Days) {
			linkToCrossPromo = ((itemData["CrossPromo"][ID]["link_ios"])).ToString ();
			urlTexture = ((itemData["CrossPromo"][ID]["image_ios"])).ToString ();
			WWW wwwImageMain = new WWW (urlTexture);
			yield return wwwImageMain;
			Sprite sprite = Sprite.Create (wwwImageMain.texture, new Rect (0, 0, wwwImageMain.texture.width, wwwImageMain.texture.height), new Vector2 (0.5f, 0.5f));
			plate.sprite = sprite;
			if (wwwImageMain.isDone) {
				loaded++;
			}
		} else {
			loaded = 3;
		}
		#else
		bool isOnAndro = false;
		isOnAndro = (bool)itemData["CrossPromo"][ID]["active_android"];
		skipDays = (int)itemData["CrossPromo"][ID]["skip_days_android"];
		if (isOnAndro && skipDays <= ts.Days) {
			linkToCrossPromo = ((itemData["CrossPromo"][ID]["link_android"])).ToString ();
			urlTexture = ((itemData["CrossPromo"][ID]["image_android"])).ToString ();
			WWW wwwImageMain = new WWW (urlTexture);
			yield return wwwImageMain;
			Sprite sprite = Sprite.Create (wwwImageMain.texture, new Rect (0, 0, wwwImageMain.texture.width, wwwImageMain.texture.height), new Vector2 (0.5f, 0.5f));
			plate.sprite = sprite;
			if (wwwImageMain.isDone) {
				loaded++;
			}
		} else {
			loaded = 3;
		}
		#endif
	}
}
