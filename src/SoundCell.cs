using UnityEngine;
//скрипт навешивается на все источникии звука в проекте
//на его базе можно создавать свою библиотеку
//хотя можно и не создавать
//парамерты в откртый доступ вывлеать и многое другоет
public class SoundCell : MonoBehaviour {
//имя звука
	public string ID="sound";
//флаг очистки
	public bool toRemove;
//флаг паузы
	public bool pause;
//флаг остановки
	public bool stoped;

}
