using Configs;

/// <summary>
/// The GameConfig settings Lua reads: the channel ("1" Canada, "2" China, "3" self), the login
/// type and the channel type.
/// </summary>
public class LuaConfigInfo
{
    static string channel = "";
    static int loginType;
    static string channelType = "";

    public static void setLuaConfig(GameConfig config)
    {
        setChannel(config);
        setLoginType(config);
        setChannelType(config);
    }

    public static void setChannel(GameConfig config)
    {
        channel = config.channelInfo.channel;
    }

    public static string getChannel()
    {
        return channel;
    }

    public static void setLoginType(GameConfig config)
    {
        loginType = config.channelInfo.loginType;
    }

    public static int getLoginType()
    {
        return loginType;
    }

    public static void setChannelType(GameConfig config)
    {
        channelType = config.channelInfo.channelType;
    }

    public static string getChannelType()
    {
        return channelType;
    }
}
