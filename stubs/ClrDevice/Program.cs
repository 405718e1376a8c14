// Stand-in for the CLR scanner (a device that is not part of this product): starts ClrDevice on
// 127.0.0.1 at the port given on the command line and serves until Enter is pressed or the
// process is stopped.
namespace Ralronix.Stubs {
using System;
using System.Threading;

public static class Program {
  public static int Main(string[] args) {
    int nPort;
    if (args.Length != 1 || !int.TryParse(args[0], out nPort)) {
      Console.Error.WriteLine("usage: ClrDevice.exe PORT");
      return 2;
    }
    ClrDevice device = new ClrDevice();
    device.Start(nPort);
    Console.WriteLine("ClrDevice: scanner stand-in listening on 127.0.0.1:{0}", device.Port);
    device.OnRequest += (s, e) => Console.WriteLine("ClrDevice: {0} #{1}", e.Txn.ClrCode, e.Txn.TransID);
    // Without a console (started in the background) Read returns at once; then serve until killed.
    if (Console.In.Read() < 0)
      Thread.Sleep(Timeout.Infinite);
    device.Stop();
    return 0;
  }
}
}
