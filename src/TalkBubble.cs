/*
 * Draws a speech bubble texture and its text on each GUI pass. When UseWorldPos is set, the bubble
 * is anchored to the object's screen position. Otherwise it is offset from the bottom-right screen
 * corner and hidden while GronkSpeak shows its text array.
 */
using UnityEngine;

public class TalkBubble:MonoBehaviour 
{
    public float X;
    public float Y;

    public Rect SpeechRect;
    public Rect BubbleRect;
    public Rect TextRect;

    public string Text="I'm a <color=#FF0000>Power-up! Run me over</color> to get me.";
    public bool UseWorldPos=true;

    public bool UseReverseWidth;
    void OnGUI() 
    {
        if(!UseWorldPos && GronkSpeak.Instance.ShowTextArray) {return;}
        Vector3 position=UseWorldPos?Camera.main.WorldToScreenPoint(transform.position):new Vector3(Screen.width,Screen.height,0);
        // Screen y grows upward but GUI y grows downward, so a world-anchored bubble's top is
        // Screen.height minus the projected y plus Y.
        GUI.BeginGroup(new Rect(position.x+X,UseWorldPos?Screen.height-(position.y+Y):position.y+Y,SpeechRect.width,SpeechRect.height));

            Rect bubbleRect=BubbleRect;
            if(UseReverseWidth)
                bubbleRect.width=-BubbleRect.width;

            GUI.DrawTexture(bubbleRect,GameGUI.Instance.TalkBubble);
            GUI.Box(TextRect,Text,GronkSpeak.Instance.SpeechStyle);
        GUI.EndGroup();
    }
}
