namespace HidDevice
{
    /// Opaque window handle type, declared empty as windows.h declares it
    public struct HWND__
    {
    }
}
