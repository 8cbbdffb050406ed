/*
 * Mirrors a TMP_InputField's text into a cached field. It raises onStartEdit once per edit
 * session, on the first value change after loading or after editing ends. Awake runs Load to wire
 * the listeners, and inputField runs it if nothing is cached yet.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TMP_InputField))]
public class InputFieldHelper : MonoBehaviour
{
    public UnityEngine.UI.Button.ButtonClickedEvent onStartEdit;

    private TMP_InputField _inputField;
    public TMP_InputField inputField => _inputField ?? Load();

    private void Awake()
    {
        Load();
    }

    private string _text;
    public string text { get { return _text; } set { SetText(value); } }

    public void SetTextWithoutNotify(string text)
    {
        _text = text;
        inputField.SetTextWithoutNotify(text);
    }

    public void SetText(string text)
    {
        _text = text;
        // Assigning text fires onValueChanged, so this also raises onStartEdit when no edit is in
        // progress.
        inputField.text = text;
    }


    private bool _isEditing = false;
    public TMP_InputField Load()
    {
        // Clearing the flag makes the next value change count as the start of a new edit.
        _isEditing = false;

        _inputField = GetComponent<TMP_InputField>();
        SetTextWithoutNotify(_inputField.text);

        _inputField.onValueChanged.AddListener(value =>
        {
            if (!_isEditing)
            {
                onStartEdit?.Invoke();
                _isEditing = true;
            }
            SetTextWithoutNotify(value);
        });

        _inputField.onEndEdit.AddListener(value =>
        {
            _isEditing = false;
        });

        return _inputField;
    }
}
