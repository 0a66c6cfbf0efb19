/// <summary>
/// Where a config file is read from: RAW and STREAMING both name the copy shipped with the
/// package, TEMP the copy unpacked into persistentDataPath.
/// </summary>
public enum LoadType
{
    RAW,
    TEMP,
    STREAMING = RAW
}
