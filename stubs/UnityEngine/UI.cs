// Stand-in for the game engine's UI and text packages (events, buttons, images, text, input field, dropdown): plain, not the packages.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    /// <summary>
    /// This stub keeps and calls only listeners added by code, in the order they were added. The
    /// real UnityEvent, here and in UnityEvent&lt;T0&gt;, also calls the persistent listeners set
    /// up in the inspector, and this stub has none of those.
    /// </summary>
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        /// <summary>A click made by the host: nothing happens on a button that is not interactable or not active.</summary>
        public void Click()
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : MonoBehaviour
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        string _text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text
        {
            get => _text;
            set
            {
                if (_text == value) return;
                _text = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetTextWithoutNotify(string input) => _text = input;

        /// <summary>The host ends the edit.</summary>
        public void EndEdit() => onEndEdit.Invoke(_text);
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int _value;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value { get => _value; set => SetValue(value, true); }
        public void SetValueWithoutNotify(int input) => SetValue(input, false);
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<OptionData> optionList) => options.AddRange(optionList);

        void SetValue(int input, bool notify)
        {
            input = System.Math.Clamp(input, 0, System.Math.Max(0, options.Count - 1));
            if (input == _value) return;
            _value = input;
            if (notify) onValueChanged.Invoke(input);
        }
    }
}
