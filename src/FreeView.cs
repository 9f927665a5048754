/// <summary>
/// Keeps one static flag, isFreeView, shared without any instance.
/// </summary>
public class FreeView
{
    public static bool isFreeView;
}
