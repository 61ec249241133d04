/*
 * Username editor that keeps input to ASCII letters and digits, updates a length counter and the
 * Done button state on every change, and checks the length before passing the name to
 * SetUsernamePre. The server's verdict comes back through OnCompleteCheckFromServer. On success
 * the name is stored in DataManager and the window hides. On failure an error message shows for
 * one second. The panel slides up when the field is pressed and slides back when editing ends or
 * the name passes validation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Text;

public class SetUsernameView : MonoBehaviour, IViewSetUsername
{
    private SetUsernamePre _present;

    [Header("Text")]
	[SerializeField] private Text _textLimit;
	[SerializeField] private Text _textError;
	[SerializeField] private InputField _inputField;
	[SerializeField] private UiInputField _inputFieldCustom;

    [Header("Etc")]
    [SerializeField] private UiButton _btnDone;
    [SerializeField] private UiButton _btnReset;
    [SerializeField] private GameObject _btnDoneDisable;
    [SerializeField] private CanvasGroup _groupCanvasBtns;
    [SerializeField] private GameObject _keyboardOpener;

    #region private variables
    private Vector3 _originPos = Vector3.zero;
    private Vector3 _pressedPos = Vector3.zero;
    private StringBuilder _builder = new StringBuilder();
    private const int LENGTH_MIN = 2;
    private const int LENGTH_MAX = 13;
    #endregion


    private void Awake()
	{
        _present = GetComponent<SetUsernamePre>();
        _btnDone.AddListener = OnPressedBtnDone;
        _btnReset.AddListener = OnPressedBtnReset;

        // Init must run before any GetInputField call, because the wrapped field is only fetched
        // there.
        _inputFieldCustom.Init();
        // The limit is one above the maximum, so a 14th character can be typed; the counter then
        // turns red and validation rejects the name.
        _inputFieldCustom.GetInputField().characterLimit = LENGTH_MAX + 1;
        _inputFieldCustom.GetInputField().onValueChanged.AddListener(OnValueChanged);
        _inputFieldCustom.GetInputField().onEndEdit.AddListener(OnEndEdit);
        _inputFieldCustom.AddListener(OnSelectedListener);

        _originPos = transform.localPosition;
        // Raised position used while the keyboard is up: 300 units above where the panel starts.
        _pressedPos = _originPos + Vector3.up * 300f;
    }

    private void OnEnable()
    {
        // Fills in the current name and runs the change handler by hand, so the counter and the
        // button state match the text before the user types.
        _inputFieldCustom.UpdateFieldText(DataManager.instance.mMyInfo.UserName);
        _groupCanvasBtns.alpha = 0.3f;
        _keyboardOpener.SetActive(true);
        OnValueChanged(_inputFieldCustom.GetInputText());
    }    
    private void OnDisable()
    {
        transform.localPosition = _originPos;
        // Cancels the pending error-hide call, which is tagged with this instance id in
        // RefreshTextError.
        DOTween.Kill(gameObject.GetInstanceID());
    }

	private void OnSelectedListener()
    {
        // The half-second delay lets the move start after the keyboard begins to open.
        transform.DOLocalMove(_pressedPos, 0.25f).SetDelay(0.5f);
    }


    private void OnPressedBtnReset()
    {
        _inputFieldCustom.UpdateFieldText(string.Empty);
    }


    private void OnEndEdit(string msg)
    {
        transform.DOLocalMove(_originPos, 0.25f).SetDelay(0.5f);
    }

    private void OnPressedBtnDone()
    {
        string inputStr = _inputFieldCustom.GetInputText();
        if (OnValidateUserInput(inputStr))
        {
            _present.OnPressedBtnDone(inputStr, OnCompleteCheckFromServer);
        }
    }

    public void OnValueChanged(string msg)
    {
        string numOnly = string.Empty;

        // Builds a copy that keeps only A to Z, a to z and 0 to 9, e.g. "ab_1!" becomes "ab1".
        foreach (char c in msg)
        {
            int unicodeValue = System.Convert.ToInt32(c);
            if ((unicodeValue >= System.Convert.ToInt32('A') && unicodeValue <= System.Convert.ToInt32('Z')) || (unicodeValue >= System.Convert.ToInt32('a') && unicodeValue <= System.Convert.ToInt32('z')) || (unicodeValue >= System.Convert.ToInt32('0') && unicodeValue <= System.Convert.ToInt32('9')))
            {
                numOnly += c;
            }
        }

        // An empty string matches its empty filtered copy, so an empty field takes the
        // disabled-button branch below.
        bool isOnlyAlphabetAndNumber = numOnly.Equals(msg);

        if (!isOnlyAlphabetAndNumber)
		{
            // Setting the text raises onValueChanged again with the filtered string, and that
            // second pass updates the buttons and the counter, so this pass returns early.
            _inputFieldCustom.UpdateFieldText(numOnly);
            return;
        }
		else
		{
            // Any non-empty text enables Done, even one character; the 2 to 13 length range is
            // checked only when Done is pressed.
            if (msg.Length > 0)
            {
                _groupCanvasBtns.alpha = 1f;
                _groupCanvasBtns.interactable = true;
                _groupCanvasBtns.blocksRaycasts = true;
                _btnDoneDisable.SetActive(false);
            }
            else
            {
                _groupCanvasBtns.alpha = 0.3f;
                _groupCanvasBtns.interactable = false;
                _groupCanvasBtns.blocksRaycasts = false;
                _btnDoneDisable.SetActive(true);
            }
        }

        CheckLimitText();
    }

    private void OnCompleteCheckFromServer(bool result)
	{
        if (result)
        {
            // Stores the text as it is in the field now.
            DataManager.instance.mMyInfo.UserName = _inputFieldCustom.GetInputText();
            RefreshUserName(_inputFieldCustom.GetInputText());
            transform.GetComponent<UiWindow>().Hide();
        }
        else
        {
            RefreshTextError("Username contains inappropriate word(s).", Color.red);
        }
    }

    #region public method
    /// <summary>
    /// Returns true only for lengths 2 to 13. For example, "a" gets the too-short message, and a
    /// 14-character name gets the range message.
    /// </summary>
    public bool OnValidateUserInput(string inputString)
    {
        bool isAvailable = false;

        if (inputString.Length < LENGTH_MIN)
        {
            RefreshTextError("Username must be at least 2 charcacters.", Color.red);
		}
		else if (inputString.Length > LENGTH_MAX)
		{
            RefreshTextError("Username must be between 2 and 13 characters.", Color.red);
        }
		else
		{
            isAvailable = true;
            // A valid name also drops the raised panel back to its resting position before the
            // request is sent.
            transform.localPosition = _originPos;
        }

        return isAvailable;
    }

    public void CheckLimitText()
    {
        _builder.Remove(0, _builder.Length);
        // Produces text such as "5/13"; at 14 characters it reads "14/13" and is colored red
        // below.
        _builder.Append(_inputFieldCustom.GetFieldLength()).Append("/13");
        _textLimit.text = _builder.ToString();

        _textLimit.color = (_inputFieldCustom.GetFieldLength() <= LENGTH_MAX) ?
            Color.gray : Color.red;
    }

    public void RefreshTextError(string msg, Color newColor)
	{
        _textError.transform.parent.gameObject.SetActive(true);
        _textError.text = msg;
        _textError.color = newColor;

        // Hides the message after one second. The id lets OnDisable cancel this call if the window
        // closes first.
        DOVirtual.DelayedCall(1f, () =>
        {
            _textError.transform.parent.gameObject.SetActive(false);
            _textError.text = string.Empty;
        }).SetId(gameObject.GetInstanceID());
	}

    public void RefreshUserName(string msg)
	{
        _inputFieldCustom.UpdateFieldText(msg);
	}
    #endregion
}
