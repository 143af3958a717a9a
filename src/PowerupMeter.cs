/*
 * Counts down the remaining power-up time in whole seconds and draws it as a bar near the
 * bottom-left of the screen. AddSeconds fills the count up to TotalSeconds, which Awake sets to
 * 20. StartTimer schedules CountDown once a second; it subtracts one until zero, then cancels
 * itself. The boost components use TotalSeconds as their own lifetime.
 */
using UnityEngine;

public class PowerupMeter:MonoBehaviour 
{
    public static PowerupMeter Instance;
    void Awake() 
    {
        TotalSeconds=20;
        Instance=this;

        BarRect=new Rect(20,5,150,30);
        EmptyRect=new Rect(20,5,150,30);
        IconRect=new Rect(0,0,47,55);
        PowerupRect=new Rect(5,75,200,70);
    }

    public float TotalSeconds {
        get;
        private set;
    }
    private float Seconds;
    /// <summary>
    /// The count is capped at the total: adding 15 to 10 gives 25, which is clamped to 20.
    /// </summary>
    public void AddSeconds(int seconds)
    {
        Seconds+=seconds;
        if(Seconds>TotalSeconds) {
            Seconds=TotalSeconds;
        }
    }

    void CountDown() 
    {
        if(Seconds>0) {
            Seconds-=1;
        }
        else if(IsInvoking("CountDown")) {
            //stop the timer
            StopTimer();
        }
    }

    public void StartTimer() 
    {
        //start timer
        if(!this.enabled) {
            this.enabled=true;
        }
        if(!IsInvoking("CountDown")) {
            InvokeRepeating("CountDown",0,1);
        }
    }
    public void StopTimer() 
    {
        if(IsInvoking("CountDown")) {
            CancelInvoke("CountDown");
        }
    }

    public Texture2D Bar;
    public Texture2D EmptyBar;
    public Texture2D PowerupIcon;
    public Rect BarRect;
    public Rect EmptyRect;
    public Rect IconRect;
    public Rect PowerupRect;

    public Color PowerupColor=Color.white;

    /// <summary>
    /// Drawn only while time remains. The fill width scales with the fraction left: 8 of 20 seconds
    /// gives 0.4 of 150, a 60-pixel bar, and at 0.4 or below the bar turns red. The group's top is
    /// measured up from the screen bottom by PowerupRect.y.
    /// </summary>
    public void DrawBar() {
        if(Seconds>0) {
            float barWidth=BarRect.width * (Seconds / TotalSeconds);

            GUI.BeginGroup(new Rect(PowerupRect.x,Screen.height-PowerupRect.y,PowerupRect.width,PowerupRect.height));
                GUI.color=(Seconds / TotalSeconds)<=0.4f?Color.red:PowerupColor;
                GUI.DrawTexture(new Rect(BarRect.x,BarRect.y,barWidth,BarRect.height),Bar);

                GUI.color=Color.white;
                GUI.DrawTexture(EmptyRect,EmptyBar);
                GUI.DrawTexture(IconRect,PowerupIcon);
            GUI.EndGroup();
        }
    }
}
