using System.ServiceProcess;

namespace CardLogonClientSerive
{
    /// <summary>
    /// Runs the single card logon service under the service control manager.
    /// </summary>
    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new ZENLETECClientSvr() 
			};
            ServiceBase.Run(ServicesToRun);
        }
    }
}
