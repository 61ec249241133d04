/*
 * Runs the raise-amount panel. Show takes the table plus btn3's overlay objects and label from the
 * caller, resets the slider, and fills the pot, big blind and gauge labels. The slider and the
 * Pot, half, Plus and Minus buttons all go through UpdateRaiseToAmount, which keeps the chosen
 * amount in raise; Hide deactivates the panel and returns that amount. The slider maps 0..1
 * linearly onto minimumRaise..ChipStack of table[0], and UpdateSlider applies the inverse so the
 * button choices move the handle.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaiseUI : MonoBehaviour
{
    Text gaugeText;
    Text gaugeText1, gaugeText2, gaugeText3, gaugeText4;
    Text raiseToAmount;
    Text potMoney;
    Text bbMoney;

    GameObject currentAmount, allIn;

    Color normalColor;
    Color allInColor;

    Slider slider;

    int minimumRaise;

    GameObject[] cmdButtons;
    Text cmdText;

    Holdem.Table table;
    int raise;

    /// <summary>
    /// normalColor ends as (141/255, 1, 0, 1) and allInColor as (0, 115/255, 1, 1).
    /// </summary>
    private void Awake()
    {
        normalColor = Color.green;
        normalColor.r = 141f / 255;
        allInColor = Color.blue;
        allInColor.g = 115f / 255;

        GetElement(ref gaugeText, "Gauge_Count/Text");
        GetElement(ref gaugeText1, "Gauge_Count/Text1");
        GetElement(ref gaugeText2, "Gauge_Count/Text2");
        GetElement(ref gaugeText3, "Gauge_Count/Text3");
        GetElement(ref gaugeText4, "Gauge_Count/Text4");

        GetElement(ref raiseToAmount, "Raise_Money");

        currentAmount = transform.Find("Slider/Handle Slide Area/Handle/im_current_bet_bg").gameObject;
        allIn = transform.Find("Slider/Handle Slide Area/Handle/im_allin_bg").gameObject;

        GetElement(ref potMoney, "POT_Money");
        GetElement(ref bbMoney, "Bigblind_Money");

        CheckButtonEvent("Pot", OnClickPot);
        CheckButtonEvent("half", OnClickHalf);
        CheckButtonEvent("Plus", OnClickPlus);
        CheckButtonEvent("Minus", OnClickMinus);

        slider = transform.Find("Slider").GetComponent<Slider>();
        slider.onValueChanged.AddListener(OnValueChanged);
    }

    /// <summary>
    /// Does nothing once target is assigned, so a second Awake pass would keep the first lookups.
    /// </summary>
    void GetElement<T>(ref T target, string path) where T : Component
    {
        if (target != null)
            return;

        target = transform.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// Adds the listener whether the Button already existed or was just added.
    /// </summary>
    void CheckButtonEvent(string path, UnityEngine.Events.UnityAction a)
    {
        Transform t = transform.Find(path);

        Button b = t.GetComponent<Button>();
        if (b == null)
            b = t.gameObject.AddComponent<Button>();

        b.onClick.AddListener(a);
    }

    public void Show(Holdem.Table t, GameObject[] cmdBtns, Text cmdTxt)
    {
        table = t;

        cmdButtons = cmdBtns;
        cmdText = cmdTxt;

        gameObject.SetActive(true);        
        // Unity raises onValueChanged only when the value actually changes; table, cmdButtons and
        // cmdText are assigned first because OnValueChanged uses them.
        transform.Find("Slider").GetComponent<Slider>().value = 0;
        currentAmount.SetActive(true);
        allIn.SetActive(false);

        potMoney.text = MoneyFormatter.ToString(t.getPot().Amount);
        bbMoney.text = MoneyFormatter.ToString(t.getPot().BigBlind);
        minimumRaise = t.getPot().MinimumRaise;
        gaugeText.text = MoneyFormatter.ToString(minimumRaise);
        UpdateRaiseToAmount(minimumRaise);

        // Gauge labels at 0, 22, 47, 72 and 100 percent of the range. Example: minimumRaise 200
        // and ChipStack 1200 give a gap of 1000 and labels 200, 420, 670, 920 and 1200, which are
        // not rounded.
        int gap = t[0].ChipStack - minimumRaise;
        gaugeText1.text = MoneyFormatter.ToString(minimumRaise + (int)(gap * 0.22f));
        gaugeText2.text = MoneyFormatter.ToString(minimumRaise + (int)(gap * 0.47f));
        gaugeText3.text = MoneyFormatter.ToString(minimumRaise + (int)(gap * 0.72f));
        gaugeText4.text = MoneyFormatter.ToString((int)(minimumRaise + gap));

    }

    public int Hide()
    {
        gameObject.SetActive(false);
        return raise;
    }

    /// <summary>
    /// Inverse of OnValueChanged's mapping. Example: min 200, stack 1200 and raise 700 give v 0.5.
    /// Assigning the value raises onValueChanged when it changes, and that recomputes raise from v.
    /// </summary>
    void UpdateSlider()
    {
        float v = (float)(raise - minimumRaise) / (table[0].ChipStack - minimumRaise);
        slider.value = v;
    }

    void OnClickPot()
    {
        int b = Mathf.Min(table[0].ChipStack, table.getPot().Amount);
        UpdateRaiseToAmount(b);
        UpdateSlider();
    }

    void OnClickHalf()
    {
        // Half the pot, truncated by the int cast and capped at the stack.
        int b = Mathf.Min(table[0].ChipStack, (int)(table.getPot().Amount / 2f));
        UpdateRaiseToAmount(b);
        UpdateSlider();
    }

    void OnClickPlus()
    {
        int b = Mathf.Min(table[0].ChipStack, raise + table.getPot().BigBlind);
        UpdateRaiseToAmount(b);
        UpdateSlider();
    }

    void OnClickMinus()
    {
        // Steps down by one big blind, but only while the result stays at or above minimumRaise;
        // otherwise raise is kept and the slider is just resynced.
        int b = raise - table.getPot().BigBlind;
        if (b >= minimumRaise)
            UpdateRaiseToAmount(b);
        UpdateSlider();
    }

    /// <summary>
    /// Rounds down to a multiple of 100 with integer division. For example, 1290 becomes 1200, and
    /// values under 100 become 0. A full ChipStack is kept as is, and an amount at or above
    /// minimumRaise is not rounded below it.
    /// </summary>
    void UpdateRaiseToAmount(int r)
    {
        raise = r / 100 * 100;
        if (r == table[0].ChipStack)
            raise = r;
        else if (r >= minimumRaise)
            raise = Mathf.Max(raise, minimumRaise);
        raiseToAmount.text = MoneyFormatter.ToString(raise);
        currentAmount.transform.Find("Text").GetComponent<Text>().text = MoneyFormatter.ToString(raise);
    }

    /// <summary>
    /// All-In is shown only at exactly v == 1, the slider's top end. There UpdateRaiseToAmount
    /// keeps the full ChipStack.
    /// </summary>
    void OnValueChanged(float v)
    {
        // Example: min 200, stack 1200 and v 0.35 give 200 + 350 = 550, which UpdateRaiseToAmount
        // rounds to 500.
        int gap = table[0].ChipStack - minimumRaise;
        UpdateRaiseToAmount(minimumRaise + (int)(gap * v));

        if (v == 1)
        {
            currentAmount.SetActive(false);
            allIn.SetActive(true);

            slider.fillRect.GetComponent<Image>().color = allInColor;
            slider.transform.Find("BG").GetComponent<Image>().color = allInColor;

            cmdButtons[0].SetActive(false);
            cmdButtons[1].SetActive(true);
            cmdText.text = "All-In";
        }
        else
        {
            currentAmount.SetActive(true);
            allIn.SetActive(false);

            slider.fillRect.GetComponent<Image>().color = normalColor;
            slider.transform.Find("BG").GetComponent<Image>().color = normalColor;

            cmdButtons[0].SetActive(true);
            cmdButtons[1].SetActive(false);
            cmdText.text = "Raise";
        }

    }
}
