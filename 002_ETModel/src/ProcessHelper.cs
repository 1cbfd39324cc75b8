/*
 * Starts external processes and shell commands, picking the shell, launcher and svn path for each
 * platform. Run does the work for most helpers, which only build a program name and argument
 * string. Bash instead writes commands to the standard input of a /bin/bash process and logs its
 * output. When Run waits, a nonzero exit code becomes an exception, and every failure in Run is
 * rethrown wrapped with the full working directory and command line; the svn helpers log those
 * failures as warnings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace ETModel
{
    public static class ProcessHelper
    {
        public static Process Run(string exe, string arguments, string workingDirectory = null, bool waitExit = false)
        {
            try
            {
                bool redirectStandardOutput = false;
                bool redirectStandardError = false;
                bool useShellExecute = false;

                if (IsWindows())
                {
                    // 在windows环境下，如果启动的是一个窗口程序，并且没有禁用UseShellExecute，会弹出该窗口
                    redirectStandardOutput = false;
                    redirectStandardError = false;
                    useShellExecute = true;
                }

                // 如果wait为真，窗口程序也不能弹出
                if (waitExit)
                {
                    // Redirecting output needs UseShellExecute to be false, so waiting also turns
                    // off shell execute on Windows.
                    redirectStandardOutput = true;
                    redirectStandardError = true;
                    useShellExecute = false;
                }

                if (workingDirectory == null)
                {
                    workingDirectory = ".";
                }

                var process = Process.Start(new ProcessStartInfo
                                                {
                                                    FileName               = exe,
                                                    Arguments              = arguments,
                                                    CreateNoWindow         = true,
                                                    UseShellExecute        = useShellExecute,
                                                    WorkingDirectory       = workingDirectory,
                                                    RedirectStandardOutput = redirectStandardOutput,
                                                    RedirectStandardError  = redirectStandardError
                                                });
                if (waitExit)
                {
                    // Stderr is read asynchronously while stdout is read to the end, so a child
                    // that fills the stderr pipe cannot stall while this thread waits on stdout.
                    var errorTask = process.StandardError.ReadToEndAsync();
                    string output = process.StandardOutput.ReadToEnd();
                    string error = errorTask.Result;
                    process.WaitForExit();
                    // The exception thrown here is caught below and wrapped like a start failure.
                    if (process.ExitCode != 0)
                    {
                        throw new Exception($"{output} {error}");
                    }
                }

                return process;
            }
            catch (Exception e)
            {
                throw new Exception($"dir: {Path.GetFullPath(workingDirectory)}, command: {exe} {arguments}", e);
            }
        }
        
        /// <summary>
        /// Extension on the command string that sends the command and then exit to bash, logs each
        /// stdout line until bash closes its output, and then waits for it to exit.
        /// </summary>
        public static void Bash(this string cmd, string workingDirectory, bool startTerminal = false)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("/bin/bash")
            {
                WorkingDirectory       = workingDirectory,
                UseShellExecute        = false,
                RedirectStandardInput  = true,
                RedirectStandardOutput = true
            };

            var process = new Process
            {
                StartInfo = startInfo
            };

            process.Start();
            string startCmd = "";
            if (startTerminal)
            {
                // Hands cmd to the macOS Terminal through osascript, in the selected tab of the
                // front window, so the lines logged below are osascript's output and not cmd's.
                startCmd = $"osascript -e 'tell application \"Terminal\" to do script \"{cmd}\" in selected tab of the front window'";
            }
            else
            {
                startCmd = cmd;
            }
            process.StandardInput.WriteLine(startCmd);
            // Without exit, bash would keep reading stdin and the read loop below would never
            // reach end of output.
            process.StandardInput.WriteLine("exit");
            process.StandardInput.Flush();

            string line = process.StandardOutput.ReadLine();
            while (line != null)
            {
                Log.Info("line:" + line);
                line = process.StandardOutput.ReadLine();
            }
            
            process.WaitForExit();
        }

        private static bool IsWindows()
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        }

        private static bool IsMac()
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.OSX);
        }
        
        public static void Shell(string script, string arguments, string workdir = null, bool waitExit = true)
        {
            // Adds the platform's script extension; waitExit defaults to true here, so a nonzero
            // exit throws.
            if (IsWindows())
            {
                Run("cmd.exe", $"/C call {script}.bat {arguments}", workdir, waitExit);
                return;
            }
            Run("sh", $"{script}.sh {arguments}", workdir, waitExit);
        }
        
        public static void Shell(string command, string workdir = null, bool waitExit = false)
        {
            if (IsWindows())
            {
                Run("cmd.exe", $"/C {command}", workdir, waitExit);
                return;
            }
            // The whole command goes to sh as one double-quoted -c argument.
            Run("sh", $"-c \"{command}\"", workdir, waitExit);
        }

        public static void Dotnet(string app, string arguments, string workdir)
        {
            string dotnetArgs = app;
            // Null or empty arguments leave only the app name, with no trailing space.
            if (!string.IsNullOrEmpty(arguments))
            {
                dotnetArgs = $"{app} {arguments}";
            }
            // Does not wait, so only a failure to start comes back as an exception.
            Run("dotnet", dotnetArgs, workdir);
        }
        
        private static string GetSvnCommand()
        {
            if (!IsMac())
            {
                return "svn";
            }
            // On macOS a fixed full path is used instead of a PATH lookup.
            return "/usr/local/bin/svn";
        }
        
        public static void SvnUpdate(string path)
        {
            try
            {
                // Not waiting here, so a warning appears only when svn cannot be started.
                Run(GetSvnCommand(), "up", path);
            }
            catch (Exception e)
            {
                Log.Warning($"SVN更新失败，请手动更新。\n{e}");
            }
        }

        public static void SvnAdd(string path)
        {
            try
            {
                // Waits, so a nonzero svn exit is also logged as a warning.
                Run(GetSvnCommand(), $"add --force {path}", null, true);
            }
            catch (Exception e)
            {
                Log.Warning($"SVN更新失败，请手动增加。\n{e}");
            }
        }

        private static string FormatPath(string path)
        {
            if (path.Contains(" "))
            {
                return $"\"{path}\"";
            }

            return path;
        }

        public static void OpenFolder(string path)
        {
            string opArgs = null;
            if (IsWindows())
            {
                opArgs = $"start {FormatPath(path)}";
            }
            else if (IsMac())
            {
                opArgs = $"open '{path}'";
            }
            else
            {
                opArgs = $"nautilus {FormatPath(path)}";
            }
            // Waits for the opener, so a nonzero exit from it throws out of OpenFolder.
            Shell(opArgs, null, true);
        }
    }
}
