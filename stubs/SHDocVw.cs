// Stand-in for SHDocVw, the Windows Shell's window list (a COM library). For the build only:
// Mono aborts on creating a COM object, so CommonUtil.ExtractAgentMsi cannot run here.
using System.Collections;

namespace SHDocVw
{
    public interface ShellWindows : IEnumerable
    {
    }

    public interface InternetExplorer
    {
        string FullName { get; }
        string LocationURL { get; }
        int HWND { get; }
    }
}
