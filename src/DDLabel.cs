using RENLAVO.Language;

/// <summary>
/// A label whose text is set by its text key.
/// </summary>
public class DDLabel : UILabel
{
    string key;

    public string Key
    {
        get { return key; }
        set
        {
            key = value;
            text = TextLoader.GetText(value);
        }
    }
}
