/*
 * Runs a command through a hidden cmd.exe with stdin, stdout and stderr redirected. The command is
 * passed both as cmd.exe's argument string and as a line on stdin, followed by "exit". Trimmed
 * stdout is then cut to the text between the echoed command and the trailing "rootpath>exit"
 * prompt. The instance method reports errors through CmdError and merges stderr into its result,
 * while the static overload returns stderr through errorStr. Both show a message box on an
 * exception and return its message.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace RunCmd
{
    /// <summary>
    /// CMD进程运行类
    /// </summary>
    public class Cmd
    {
        /// <summary>
        /// Reset at the start of each instance call, so it describes only the latest run.
        /// </summary>
        public bool CmdError = false;
        /// <summary>
        /// 运行CMD命令
        /// </summary>
        /// <param name="command">命令</param>
        /// <param name="rootpath">根路径</param>
        /// <returns>返回运行结果，如果为空表示运行结果没有，如果存在CmdError表示出错</returns>
        public string RunCmd(string command, string rootpath)
        {
            CmdError = false;
            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.Arguments = command;
            // Must be false for the standard streams to be redirected.
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;

            try
            {
                p.Start();
                p.StandardInput.WriteLine(command);
                p.StandardInput.AutoFlush = true;
                p.StandardInput.WriteLine("exit");
                // Waits at most 500 ms; ReadToEnd below still blocks until stdout closes.
                p.WaitForExit(500);
                System.IO.StreamReader output=p.StandardOutput;
                System.IO.StreamReader error = p.StandardError;
                // stderr is read alongside stdout, so a command that fills the stderr pipe cannot
                // block while stdout is read to its end.
                var errorRead = error.ReadToEndAsync();
                string cmdout = output.ReadToEnd().Trim();
                // If the echoed command is not found, the result is "" with CmdError false, and
                // stderr is not examined.
                if (cmdout.IndexOf(command) != -1)
                {
                    // Example with command "dir" and rootpath "C:\x": the cut starts just after
                    // "dir" and drops the last 9 characters, the length of "C:\x>exit". The
                    // trimmed output is therefore expected to end with that prompt.
                    int index = cmdout.IndexOf(command) + command.Length;
                    string tempstr = rootpath + ">exit";
                    int length = cmdout.IndexOf(tempstr);
                    cmdout = cmdout.Substring(index, cmdout.Length - index - tempstr.Length).Trim();
                    if (cmdout == string.Empty)
                    {
                        // With no output, the error output is the result. Any error output sets
                        // CmdError.
                        cmdout = errorRead.Result.Trim();
                        if (cmdout != string.Empty)
                        {
                            CmdError = true;
                        }
                        return cmdout;
                    }
                    else
                    {
                        // Error output after some output follows it in the result.
                        if (errorRead.Result.Trim() != string.Empty)
                        {
                            CmdError = true;
                            cmdout += Environment.NewLine + errorRead.Result.Trim();
                        }
                        return cmdout;
                    }
                }
                else
                {
                    return "";
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                // Exceptions come back as the message text, with CmdError set.
                CmdError = true;
                return e.Message;
            }
            finally
            {
                // Close releases the Process object's resources without killing cmd.exe.
                p.Close();
            }
        }

        /// <summary>
        /// 运行CMD命令
        /// </summary>
        /// <param name="command">命令</param>
        /// <param name="rootpath">根路径</param>
        /// <returns>返回运行结果，如果为空表示运行结果没有，如果存在CmdError表示出错</returns>
        public static string RunCmd(string command, string rootpath,out string errorStr)
        {
            // Has no CmdError; the caller judges failure by whether errorStr is non-empty.
            errorStr = "";
            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.Arguments = command;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;

            try
            {
                p.Start();
                p.StandardInput.WriteLine(command);
                p.StandardInput.AutoFlush = true;
                p.StandardInput.WriteLine("exit");
                p.WaitForExit(500);
                System.IO.StreamReader output = p.StandardOutput;
                System.IO.StreamReader error = p.StandardError;
                var errorRead = error.ReadToEndAsync();
                string cmdout = output.ReadToEnd().Trim();
                // Unlike the instance method, when the echo is missing the whole trimmed stdout is
                // returned.
                if (cmdout.IndexOf(command) != -1)
                {
                    int index = cmdout.IndexOf(command) + command.Length;
                    string tempstr = rootpath + ">exit";
                    int length = cmdout.IndexOf(tempstr);
                    cmdout = cmdout.Substring(index, cmdout.Length - index - tempstr.Length).Trim();
                }

                // Filled whether or not the echoed command was found in stdout.
                errorStr = errorRead.Result.Trim();
                return cmdout;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                // On an exception the message is both the result and errorStr.
                errorStr = e.Message;
                return e.Message;
            }
            finally
            {
                p.Close();
            }
        }
    }
}
