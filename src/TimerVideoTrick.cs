using System;
using UnityEngine;

public class TimerVideoTrick : MonoBehaviour 
{
    // Таймер обратного отсчета (Начиная со времени, устаровлщенного в Таймере)  	
    public static TimerVideoTrick instance;

    DateTime finishTime; // Время окончания в DateTime    
    TimeSpan currentTimer;
    public string timer;

    DateTime startFromTime;
    [HideInInspector]
    public bool isEnable; // Включен ли применять таймер
    // Метод отвечающий за применение таймера
    public void SetTimer()
    {
        isEnable = true;
        startFromTime = DateTime.Now;
        Progress.Time1 = startFromTime.ToString();
    }
    // Метод отвечающий за выключение таймера
    public void StopTimer()
    {
        isEnable = false;
        currentTimer = TimeSpan.Zero;
        Progress.Time1 = string.Empty;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }



        if (Progress.Time1 != string.Empty)
        {
            startFromTime = Convert.ToDateTime(Progress.Time1);
        }
    }



    // Метод отвечающий за "тики" таймера
    void MakeTick()
    {
        currentTimer = startFromTime.AddMinutes(GameManager.instance.timeAdsVideo2).Subtract(DateTime.Now);
    }

    void Update()
    {
        timer = CurrentTimer;
        MakeTick(); // Производим "тик"
        if (currentTimer.TotalSeconds <= 0) // Если таймер отсчитал свое время
        {
            StopTimer(); // Останавливаем таймер
        }
        else
        {
            isEnable = true;
        }
    }

    // Время до окончания таймера (Для update в GUIText/GUI.Label...)
    public string CurrentTimer
    {
        get
        {
            return String.Format("{0:D2}:{1:D2}:{2:D2}", currentTimer.Hours, currentTimer.Minutes, currentTimer.Seconds);
        }
    }
}
