// Stand-in for the Unity player's Mono runtime, which has the code-page encodings (GB18030 and
// the others) built in: .NET has them once their provider is registered, done here on load.
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    static class Encodings
    {
#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void Register()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
    }
}
