/// <summary>
/// Static macros class used to store constants used in calling native functions
/// </summary>
struct QCARMacros
{
    // Name for the native plugin library
    public const string PLATFORM_DLL = "__Internal";
}
