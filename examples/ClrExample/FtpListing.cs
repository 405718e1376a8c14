// The host's part of the CLR example: lists a folder of the FTP server named on the command line
// through FtpHelper.
namespace Ralronix.Examples {
using System;
using Ralronix.CLR.Common;
using Ralronix.CLR.FileTransfer;

public static class FtpListing {
  // args: --ftp HOST[:PORT] USER PASSWORD [FOLDER [-r]]
  public static int Run(string[] args) {
    if (args.Length < 4) {
      Console.Error.WriteLine("usage: ClrExample.exe --ftp HOST[:PORT] USER PASSWORD [FOLDER [-r]]");
      return 2;
    }
    string folder = args.Length > 4 ? args[4] : "/";
    bool recursive = args.Length > 5 && args[5] == "-r";
    using (FtpHelper ftp = new FtpHelper { IPAddress = args[1], Username = args[2], Password = args[3] }) {
      try {
        foreach (IFtpFileInfo info in ftp.ListDirectory(folder, recursive))
          Console.WriteLine(info);
      } catch (MError e) {
        Console.WriteLine(e.Message);
        return 1;
      }
    }
    return 0;
  }
}
}
