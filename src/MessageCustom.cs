/// <summary>
/// A lazily created singleton holding message text: the first read of instance creates it and later
/// reads reuse it.
/// </summary>
public class MessageCustom
{
    static MessageCustom _instance;

    public static MessageCustom instance
    {
        get
        {
            if (_instance == null)
                _instance = new MessageCustom();
            return _instance;
        }
    }

    public readonly string THANK_YOU_FOR_SHARING_I_ADDED_HEARTS = "Thank you for sharing! Hearts added:";
}
