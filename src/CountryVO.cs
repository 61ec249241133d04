/// <summary>
/// One country of the picker: ISO code (e.g. "KR", lowercased for "Flag/kr") and English name.
/// </summary>
public class CountryVO
{
    public string Code { get; private set; }
    public string Name { get; private set; }

    public CountryVO(string code, string name)
    {
        Code = code;
        Name = name;
    }
}
