/*
 * Hands a chomusuke instance to the Windows service control manager and runs it.
 */
using System.ServiceProcess;

namespace OmamoriService
{
    static class Program
    {
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new chomusuke() });
        }
    }
}
