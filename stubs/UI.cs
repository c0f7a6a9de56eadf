// Stand-in for the Unity engine's UI and events, which cannot be had here: buttons, images and texts keep their
// state; a host presses a button by invoking its onClick.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ToArray().ToList().ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
        public SpriteState spriteState { get; set; }
    }

    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }

    /// <summary>
    /// rectTransform holds only the size that SetNativeSize gives.
    /// </summary>
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public RectTransform rectTransform { get; } = new RectTransform();

        public void SetNativeSize()
        {
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RectTransform
    {
        public Vector2 sizeDelta;
    }

    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}
