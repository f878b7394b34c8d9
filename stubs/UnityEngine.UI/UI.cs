// Stand-in for Unity UI (UnityEngine.UI): Text, Image, Button, CanvasScaler.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Component
    {
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() { foreach (var c in calls.ToArray()) c(); }
        }
    }

    /// <summary>
    /// This stub only stores matchWidthOrHeight; Unity's CanvasScaler uses it to weigh screen width
    /// against height.
    /// </summary>
    public class CanvasScaler : Component { public float matchWidthOrHeight; }
}
