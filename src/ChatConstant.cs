/// <summary>
/// String constants for chat text: a role placeholder tag and two link tag names.
/// </summary>
public class ChatConstant {
    public const string roleTag = "$role$";//角色tag

    public const string LINK_TAG_ROLE = "roleName";

    public const string LINK_TAG_TRUMP = "trump";
}
