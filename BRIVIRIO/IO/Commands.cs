namespace BRIVIRIO.IO;

/// <summary>
/// The error reply of a unit: "@ERR,&lt;code&gt;". Code 1 is an unknown command, 2 a wrong parameter,
/// 3 an unsupported function.
/// </summary>
public static class ErrorCommand
{
    private const string Head = "@ERR";

    public static bool IsErrorCommand(string message)
    {
        return message != null && message.StartsWith(Head, StringComparison.Ordinal);
    }

    /// <summary>
    /// NJR-series units answer a command they do not support with code 1.
    /// </summary>
    public static BRIVIRIOCommandErrorCode Parse(ProductModel model, string message)
    {
        if (!IsErrorCommand(message))
        {
            return BRIVIRIOCommandErrorCode.Success;
        }
        var parameters = new string[1];
        StringFormat.ConvertCommandToParameters(message, ref parameters);
        switch (parameters[0])
        {
            case "1":
                return model.IsNJRSeries() ? BRIVIRIOCommandErrorCode.UnsupportedError : BRIVIRIOCommandErrorCode.InvalidCommand;
            case "3":
                return BRIVIRIOCommandErrorCode.UnsupportedError;
            default:
                return BRIVIRIOCommandErrorCode.Internal;
        }
    }
}

/// <summary>
/// The version query "@VER"; a unit answers "@VER,&lt;model ID&gt;,&lt;firmware version&gt;".
/// </summary>
public static class VersionInfomationCommand
{
    public static string CreateGetCommand()
    {
        return "@VER";
    }

    /// <summary>
    /// Throws ArgumentException for no reply, an error reply, missing fields or an unknown model.
    /// </summary>
    public static VersionInformation Parse(string message)
    {
        if (message == null || ErrorCommand.IsErrorCommand(message))
        {
            throw new ArgumentException(message);
        }
        var parameters = new string[2];
        if (StringFormat.ConvertCommandToParameters(message, ref parameters) < 2)
        {
            throw new ArgumentException(message);
        }
        return new VersionInformation(ProductModelExtension.Parse(parameters[0]), parameters[1]);
    }
}

/// <summary>
/// The version query of the NJR series, "@GVER"; the reply has the form of the standard one.
/// </summary>
public static class NJRSeriesVersionInfomationCommand
{
    public static string CreateGetCommand()
    {
        return "@GVER";
    }
}
