/*
 * Keeps a set of distinct guide labels and joins them into one string with " OR " between them.
 * The dictionary works as a set keyed by the label itself, and the builder is emptied and reused
 * on each GetGuideText call.
 */
using System.Collections.Generic;
using System.Text;

public class GuideText
{
  private StringBuilder _builder = new StringBuilder();
  private Dictionary<string, string> _textDic = new Dictionary<string, string>();

  public void ResetGuideText() => this._textDic.Clear();

  public void AppendGuideText(string newState)
  {
    if (this._textDic.ContainsKey(newState))
      return;
    this._textDic.Add(newState, newState);
  }

  public void RemoveGuideText(string newState)
  {
    if (!this._textDic.ContainsKey(newState))
      return;
    this._textDic.Remove(newState);
  }

  public string GetGuideText()
  {
    this._builder.Remove(0, this._builder.Length);
    int num = 0;
    foreach (string str in this._textDic.Values)
    {
      this._builder.Append(str);
      // The separator follows every label but the last, so two labels CHECK and BET join as "CHECK
      // OR BET".
      if (num < this._textDic.Count - 1)
      {
        ++num;
        this._builder.Append(" OR ");
      }
    }
    return this._builder.ToString();
  }
}
