/*
 * Turns jbnightfire URL arguments into a command line for bond.exe, which sits in the launcher's
 * own folder, and starts it. Each argument is percent-decoded first. An argument shaped like an
 * address with a port gives a quoted host:port, which is passed after +connect. The rest of every
 * argument has its slashes turned into spaces and is joined into the game's arguments.
 */
using System;

namespace jbnightfire_URL_Launcher
{
    class Program
    {
        static void Main(string[] args)
        {
            string preArgs = "";
            string postArgs = "";
            foreach (string arg in args)
            {
                string curArg = DecodeHex(arg);
                //Make sure it's the right format, like account.username:password@ or ip:port
                //Sometimes I type jbnightfire://@9000, that's an example of why.
                if (curArg.Split('.').Length == 3 || curArg.Split('.').Length == 4)
                {
                    if (curArg.Split(':').Length == 3)
                    {
                        //Only do this for username and password, not for url/ip
                        curArg = curArg.Substring(14);
                        int preArgsEnd = curArg.IndexOf(':');
                        if (preArgsEnd != -1)
                        {
                            for (int i = preArgsEnd + 1; i <= curArg.Length; i++)
                            {
                                if (i == curArg.Length || !char.IsDigit(curArg, i))
                                {
                                    preArgs = "\"" + curArg.Substring(0, i) + "\"";
                                    break;
                                }
                            }
                        }
                        // preArgs.Length - 2 is the host:port length without its quotes, so only
                        // what follows it is kept, here "/".
                        curArg = curArg.Substring(preArgs.Length - 2);

                    }
                }
                //Replace / I think, because of URLs being understood
                postArgs += curArg.Replace('/', ' ').Replace('\\', ' ');
            }

            //Trim off "jbnightfire_URL_Launcher.exe" so we just have directories!
            //Thank you internet!
            string programDirectory = System.Reflection.Assembly.GetExecutingAssembly().Location.Substring(0, System.Reflection.Assembly.GetExecutingAssembly().Location.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);

            // programDirectory keeps its trailing separator, so bond.exe is looked up and run in
            // the launcher's folder.
            System.Diagnostics.ProcessStartInfo ProcessInfo;
            ProcessInfo = new System.Diagnostics.ProcessStartInfo(programDirectory + @"bond.exe");
            ProcessInfo.Arguments = postArgs;
            // A length above 2 means the quotes hold an address. It goes after the other
            // arguments, behind +connect.
            if (preArgs.Length > 2)
            {
                ProcessInfo.Arguments = ProcessInfo.Arguments + " +connect " + preArgs;
            }
            ProcessInfo.WorkingDirectory = programDirectory;

            //Feedback
            Console.WriteLine("Launching bond.exe...");


            // When bond.exe is missing, the messages and ReadKey keep the console open so the path
            // can be read.
            if (System.IO.File.Exists(ProcessInfo.FileName))
            {
                //Launch the process!
                System.Diagnostics.Process.Start(ProcessInfo);
            }
            else
            {
                //Feedback
                System.Console.WriteLine("Could not start bond.exe:");
                System.Console.WriteLine(ProcessInfo.FileName);
                System.Console.WriteLine("Because it does not exist!");
                System.Console.WriteLine("Check that jbnightfire:/ URL has been installed in to your Nightfire folder with bond.exe.");
                System.Console.WriteLine("Press any key to exit."); 
                System.Console.ReadKey();
            }
        }

        private static string DecodeHex(string hex)
        {

            string returnString = "";


            for (int i = 0; i < hex.Length; i++)
            {
                if (hex[i] == '%')
                {
                    try
                    {
                        // i is moved past both hex digits before parsing. On bad or cut-off input
                        // the '%' and what follows it are dropped without an error.
                        i += 2;
                        // Each %XX becomes one char with a code from 0 to 255, so a multi-byte
                        // sequence decodes as separate chars.
                        returnString += Convert.ToChar(Convert.ToByte(hex.Substring(i - 1, 2), 16));
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    returnString += hex[i];
                }
            }
            return returnString;
        }
    }
}
