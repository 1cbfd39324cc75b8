/*
 * Runs one accepted Telnet connection as a channel. It negotiates Telnet options, reads an account
 * and a password, asks the owning TelnetService to authenticate them, and then treats each input
 * line as either a built-in command or a REPL command. Incoming bytes go from TelnetReader into
 * HandleInput, which sends IAC command sequences to the negotiation handlers and all other bytes
 * to Terminal; Terminal calls HandleData back with the text. Timer and REPL work is posted to
 * OneThreadSynchronizationContext, and its completion comes back through Service.Dispatch.
 * Disposal releases the socket, reader, writer, logger and REPL context, and cancels any pending
 * auth timer.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ETModel
{
    public class TelnetClient : AChannel
    {
        /// <summary>
        /// Sends raw bytes and Telnet negotiation replies; it is set to null on disposal, which
        /// DoAuthTimeout uses to detect a closed client.
        /// </summary>
        public TelnetWriter Writer;
        public TelnetReader Reader;

        /// <summary>
        /// Holds the line editor state: prompt, masking, charset, history, terminal type and window
        /// size.
        /// </summary>
        public Telnet.Terminal Terminal;

        private Socket m_Socket;

        private TelnetLogger m_Logger;

        /// <summary>
        /// Stays null until the first line is read; HandleData and Prompt use null to mean the
        /// login step is still pending.
        /// </summary>
        public string Account { get; private set; }
        /// <summary>
        /// Holds the result of Security.MD5 on the second input line, not the typed text itself.
        /// </summary>
        public string Password { get; private set; }

        public bool Authed { get; private set; }

        public string TerminalType
        {
            get
            {
                return this.Terminal.Type;
            }
        }

        public int WindowWidth
        {
            get
            {
                return this.Terminal.Width;
            }
        }

        public int WindowHeight
        {
            get
            {
                return this.Terminal.Height;
            }
        }

        /// <summary>
        /// Tracks the ECHO option as negotiated by NegotiateEcho.
        /// </summary>
        public bool Echo { get; private set; }

        /// <summary>
        /// Encoded once as UTF-8 and written as raw bytes by Help, so the charset chosen with
        /// set_charset does not apply to this text.
        /// </summary>
        private static readonly byte[] HelpTips = Encoding.UTF8.GetBytes(
            "\r\nEvery input line is treated as a command, following is currently supported built-in command:\r\n" +
            "1. 'quit', client will disconnect.\r\n" +
            "2. '.', the single comma same as quit.\r\n" +
            "3. 'set_charset', is used to tell server which charset is client used, default is utf-8, usage like: set_charset gbk or set_charset 936\r\n" +
            "4. 'gbk', same as set_charset gbk\r\n" +
            "5. 'utf8', same as set_charset utf-8\r\n" +
            "6. 'set_io', a toggle to control whether to redirect log output to telnet client, default is not.\r\n" +
            "7. 'async', a toggle to control whether to run command in worker thread, default is not.\r\n" +
            "8. 'srepl', a toggle to control whether to run repl command in shared context or new context, default is in shared context.\r\n" +
            "9. 'Ctrl + A', will clear the screen.\r\n" +
            "10. 'Ctrl + B', will delete chars from cursor to the origin.\r\n" +
            "11. 'Ctrl + D', will delete chars from cursor to the end.\r\n" +
            "12. 'Ctrl + W', will move cursor to the middle of input.\r\n" +
            "\r\n" +
            "Tips: \r\n" +
            "1. All others input are treated as repl command.\r\n" +
            "2. You can query system charset by command 'chcp' on windows and 'echo $LANG' on linux.\r\n");

        /// <summary>
        /// Binds the socket to a new reader, writer, logger and terminal. Reading does not begin
        /// until Start calls Setup.
        /// </summary>
        public TelnetClient(Socket socket, AService service) : base(service, ChannelType.Accept)
        {
            this.m_Socket = socket;
            // Disables Nagle batching so that short echoes and prompts are sent at once.
            this.m_Socket.NoDelay = true;

            RemoteAddress = (IPEndPoint)socket.RemoteEndPoint;
            this.Writer = new TelnetWriter(this, socket, OnError);
            this.Reader = new TelnetReader(this, socket, OnError, 4096);
            // Every batch of buffered input passes through HandleInput.
            this.Reader.Handler += this.HandleInput;

            this.m_Logger = new TelnetLogger(this);

            // HandleData is passed to Terminal as its text callback, and Terminal writes its
            // output through the same Writer.
            this.Terminal = new Telnet.Terminal(Writer, HandleData);

            // The id is copied into a local before the lambda, so the error callback removes the
            // channel from the service by that value.
            long id = this.Id;
            this.ErrorCallback += (c, e) =>
            {
                this.Service?.Remove(id);
            };
        }

        /// <summary>
        /// Runs the base disposal first, then releases each owned resource and clears its field, so
        /// late callbacks such as DoAuthTimeout find the fields null.
        /// </summary>
        protected override void OnDisposed()
        {
            base.OnDisposed();

            this.m_Socket.Dispose();
            this.m_Socket = null;

            this.Writer.Dispose();
            this.Writer = null;

            this.Reader.Dispose();
            this.Reader = null;

            (this.m_Logger as IDisposable).Dispose();
            this.m_Logger = null;

            this.m_ReplContext?.Dispose();
            this.m_ReplContext = null;
            this.m_ReplOptions = null;

            // Resets the mode flags so that a disposed client keeps no async or separate-context
            // setting.
            this.m_RunInExecutor = false;
            this.m_NewReplContext = false;
            
            // Cancels the 30 * 1000 auth timer if it is still registered.
            this.DeleteTimer();
        }

        /// <summary>
        /// Order matters: Setup starts the auth timer and the reader, Welcome prints the login
        /// banner because Authed is still false, and Prompt then asks for the account. Any
        /// exception from these steps is caught here.
        /// </summary>
        public override void Start()
        {
            try
            {
                this.Setup();

                this.Welcome();
                this.Prompt();
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// The auth timer is armed before reading starts, so a client that never logs in is still
        /// timed out. The reader is started before the DO/WILL requests are sent, so the client's
        /// replies are handled.
        /// </summary>
        private void Setup()
        {
            this.WaitForAuth();
            this.Reader.Start();

            this.Writer.Do(24); // TERMINAL TYPE
            this.Writer.Do(31); // NAWS
            this.Writer.Do(42); // CHARSET
            this.Writer.Do(1); // ECHO
            this.Writer.Will(3); // SUPPRESS GO AHEAD
        }

        public void Write(byte[] bytes)
        {
            this.Writer.Write(bytes);
        }

        /// <summary>
        /// Converts text through Terminal.GetBytes so the current charset applies. After disposal
        /// Writer is null and the call does nothing.
        /// </summary>
        public void Write(string text)
        {
            this.Writer?.Write(this.Terminal.GetBytes(text));
        }

        public void WriteLine(string text)
        {
            this.Writer?.Write(this.Terminal.GetBytes(text + Telnet.Terminal.NewLine));
        }

        public void WriteLine(Exception exception)
        {
            this.WriteLine(exception.ToString());
        }

        public void WriteLine()
        {
            this.Writer.WriteLine();
        }

        /// <summary>
        /// Before auth this prints only the login banner. After auth it also sets the command
        /// prompt, using DistId on game servers and AppId elsewhere, and turns off the input
        /// masking that the password step turned on.
        /// </summary>
        private void Welcome()
        {
            if (this.Authed == false)
            {
                this.Write("Welcome! Let's Do Authentication First.\r\n\r\n");
            }
            else
            {
                this.Write("\r\n\r\nAuthenticated! You can send 'help' or F1 to see the tips, enjoy now!\r\n\r\n");
                if (AppTypeHelper.Is(App.AppType, AppType.GameServer))
                {
                    this.Terminal.SetPrompt($"{App.AppType}({App.DistId})> ");
                }
                else
                {
                    this.Terminal.SetPrompt($"{App.AppType}({App.AppId})> ");
                }
                this.Terminal.Mask(false);
            }
        }

        /// <summary>
        /// TelnetService.OnAuth decides the outcome. An exception from it is logged and handled as
        /// a failed login, so every path other than success writes the failure message and disposes
        /// the client.
        /// </summary>
        private void Authenticate()
        {
            try
            {
                // 该类型只能从IService中取出来
                if (((TelnetService)this.Service).OnAuth(this))
                {
                    this.Authed = true;

                    // Cancels the auth timeout only after a successful login; the failure path
                    // disposes the client, and disposal cancels the timer as well.
                    this.DeleteTimer();
                    this.Welcome();
                    return;
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            this.Write("\r\n\r\nAuthenticate fail!!!");
            this.Quit();
        }

        /// <summary>
        /// Chooses the prompt from the login state: an account prompt while Account is null, a
        /// masked password prompt while Password is null, and otherwise the Terminal's current
        /// prompt.
        /// </summary>
        private void Prompt()
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (this.Account == null)
            {
                this.Terminal.SetPrompt("Please input account: ");
                return;
            }

            if (this.Password == null)
            {
                this.Terminal.SetPrompt("Please input password: ");
                this.Terminal.Mask(true);
                return;
            }

            this.Terminal.Prompt();
        }

        /// <summary>
        /// The first line becomes the account and the second triggers authentication. Any trimmed
        /// line counts, even an empty one, because only null means unset. Once logged in, each line
        /// goes into history and is then checked in order: quit or '.', help, the built-in
        /// commands, and finally the REPL.
        /// </summary>
        private void HandleData(string text)
        {
            text = text.Trim();

            if (this.Account == null)
            {
                this.Account = text;
                this.Prompt();
                return;
            }
            
            if (this.Password == null)
            {
                this.Password = Security.MD5(text);
                this.Authenticate();
                return;
            }

            this.Terminal.AddHistory(text);

            switch (text)
            {
                case "." :
                case "quit":
                    this.Quit();
                    return;
                case "help":
                    this.Help();
                    return;
            }

            if (!this.ExecuteBuiltIn(text))
            {
                // Started without awaiting it; Execute resets Terminal.Executing and re-prompts
                // itself when it finishes.
                this.Execute(text).Coroutine();
            }
        }

        private void Quit()
        {
            this.Write("\r\nBye bye!\r\n");
            this.Dispose();
        }

        private void Help()
        {
            this.Write(HelpTips);
            this.Prompt();
        }

        /// <summary>
        /// Commands containing GetState or GetGameRegistered are left out of the log, and every
        /// other command is logged with the account and remote address.
        /// </summary>
        private void Record(string command)
        {
            if (command.Contains("GetState") || command.Contains("GetGameRegistered"))
                return;

            Log.Info($"[TELNET({this.Account}@{this.RemoteAddress})] {command}");
        }

        /// <summary>
        /// Returns true once a built-in command has handled the line. set_charset and set_io are
        /// matched by case-sensitive prefix, so "set_io anything" also toggles the logger. The
        /// other words are matched whole and ignore case.
        /// </summary>
        private bool ExecuteBuiltIn(string command)
        {
            if (command.StartsWith("set_charset"))
            {
                // For "set_charset gbk", Substring(11) gives " gbk", and the Trim on the next line
                // leaves "gbk". For "set_charset" alone the result is empty and SetCharset makes
                // no change.
                string charset = command.Substring("set_charset".Length);
                this.SetCharset(charset.Trim());
                return true;
            }

            if (command.StartsWith("set_io"))
            {
                this.RedirectOutput();
                return true;
            }

            if (command.Equals("gbk", StringComparison.OrdinalIgnoreCase))
            {
                this.SetCharset("gbk");
                return true;
            }

            if (command.Equals("utf8", StringComparison.OrdinalIgnoreCase))
            {
                this.SetCharset("utf-8");
                return true;
            }

            if (command.Equals("async", StringComparison.OrdinalIgnoreCase))
            {
                this.SetAsyncMode();
                return true;
            }

            if (command.Equals("srepl", StringComparison.OrdinalIgnoreCase))
            {
                this.SetNewReplContext();
                return true;
            }

            return false;
        }

        /// <summary>
        /// An empty name changes nothing. If Terminal.SetCharset throws, the exception text is
        /// written to the client. Both paths re-prompt.
        /// </summary>
        private void SetCharset(string charset)
        {
            try
            {
                if (!string.IsNullOrEmpty(charset))
                {
                    this.Terminal.SetCharset(charset);
                    this.WriteLine("当前字符集设置为：" + charset);
                }
            }
            catch (Exception e)
            {
                this.WriteLine(e);
            }

            this.Prompt();
        }

        private void RedirectOutput()
        {
            // Flips the logger's Enable flag and reports the new state (on or off) to the client.
            this.m_Logger.Enable = !this.m_Logger.Enable;
            this.WriteLine("当前重定向日志输出：" + (this.m_Logger.Enable ? "开启" : "关闭"));

            this.Prompt();
        }

        /// <summary>
        /// Async mode is refused once a shared REPL context is in use. Turning async on forces a
        /// separate context, because the context is created lazily and a separate one must be
        /// chosen before the first command. Turning async off leaves m_NewReplContext set.
        /// </summary>
        private void SetAsyncMode()
        {
            if (this.m_ReplContext != null && !this.m_NewReplContext)
            {
                this.WriteLine("异步执行模式必须在独立的REPL上下文中执行。");
                this.Prompt();
                return;
            }

            m_RunInExecutor = !m_RunInExecutor;
            this.WriteLine("当前指令执行模式：" + (m_RunInExecutor ? "异步" : "同步"));
            if (this.m_RunInExecutor)
            {
                this.m_NewReplContext = true;
                this.WriteLine("当前REPL运行上下文：" + (m_NewReplContext ? "独立" : "共享"));
            }

            this.Prompt();
        }

        /// <summary>
        /// The context choice can change only before the first REPL command creates a context, and
        /// only while async is off. Otherwise this just reports the current choice (separate or
        /// shared).
        /// </summary>
        private void SetNewReplContext()
        {
            if (this.m_ReplContext == null && !this.m_RunInExecutor)
            {
                this.m_NewReplContext = !this.m_NewReplContext;
            }
            this.WriteLine("当前REPL运行上下文：" + (m_NewReplContext ? "独立" : "共享"));

            this.Prompt();
        }

        private void SetWindowSize(int width, int height)
        {
            this.Terminal.SetSize(width, height);
        }

        private void SetTerminalType(string type)
        {
            this.Terminal.SetType(type);
        }

        /// <summary>
        /// Blank commands skip the REPL but still re-prompt. In async mode the command runs
        /// directly on the current continuation. Otherwise it is posted through WaitMainThread. The
        /// finally block always clears Executing and re-prompts, even after an error that was
        /// written to the client.
        /// </summary>
        private async ETVoid Execute(string command)
        {
            try
            {
                this.Terminal.Executing = true;

                if(!string.IsNullOrWhiteSpace(command))
                {
                    this.Record(command);

                    var context = this.GetReplContext();
                    if (m_RunInExecutor)
                    {
                        await context.Run(this.m_ReplOptions, command);
                    }
                    else
                    {
                        // Copies the options into a local before the lambda is posted, so the run
                        // uses the options seen now even if disposal clears m_ReplOptions in the
                        // meantime.
                        var options = this.m_ReplOptions;
                        await this.WaitMainThread(() =>
                        {
                            return context.Run(options, command);
                        });
                    }
                }
            }
            catch (Exception exception)
            {
                this.WriteLine(exception);
            }
            finally
            {
                this.Terminal.Executing = false;
                this.Prompt();
            }
        }

        #region ReplHelper

        /// <summary>
        /// Created lazily by GetReplContext on the first REPL command and then reused for the whole
        /// session.
        /// </summary>
        private ReplContext m_ReplContext;
        private ReplOptions m_ReplOptions;
        /// <summary>
        /// Id of the pending auth timeout. Zero means no timer is registered.
        /// </summary>
        private long m_TimerId;

        /// <summary>
        /// True means REPL commands run without posting through WaitMainThread; toggled by the
        /// async command.
        /// </summary>
        private bool m_RunInExecutor;
        /// <summary>
        /// True means this client gets its own REPL context instead of ReplContext.Shared; it is
        /// fixed once the context exists.
        /// </summary>
        private bool m_NewReplContext;

        /// <summary>
        /// Sends REPL output to the owning client as text through its charset-aware Write methods.
        /// Exception overloads also log the exception.
        /// </summary>
        public class ReplTelnetWriter : IReplWriter
        {
            private readonly TelnetClient m_Client;

            public ReplTelnetWriter(TelnetClient client)
            {
                this.m_Client = client;
            }

            public void Write(object value)
            {
                this.m_Client.Write(value.ToString());
            }

            public void Write(string value)
            {
                this.m_Client.Write(value);
            }

            public void Write(Exception exception)
            {
                this.m_Client.Write(exception.ToString());
                Log.Error(exception);
            }

            public void Write(string format, params object[] args)
            {
                this.m_Client.Write(string.Format(format, args));
            }

            public void WriteLine(object value)
            {
                this.m_Client.WriteLine(value.ToString());
            }

            public void WriteLine(string value)
            {
                this.m_Client.WriteLine(value);
            }

            public void WriteLine(Exception exception)
            {
                this.m_Client.WriteLine(exception.ToString());
                Log.Error(exception);
            }

            public void WriteLine(string format, params object[] args)
            {
                this.m_Client.WriteLine(string.Format(format, args));
            }
        }

        /// <summary>
        /// Builds the options and context once, from the mode flags set at that moment. The options
        /// flag is true for every account except "admin". A separate context is named from this
        /// client's Id through RadixHelper.Radix60. After disposal with no context yet, this
        /// returns null.
        /// </summary>
        private ReplContext GetReplContext()
        {
            if(this.m_ReplContext == null && !this.IsDisposed)
            {
                this.m_ReplOptions = new ReplOptions(new ReplTelnetWriter(this), this.Account != "admin");
                if (this.m_NewReplContext)
                {
                    this.m_ReplContext = ReplContext.Create($"Telnet{RadixHelper.Radix60(this.Id)}");
                }
                else
                {
                    this.m_ReplContext = ReplContext.Shared;
                }
            }

            return this.m_ReplContext;
        }

        /// <summary>
        /// Returns false when the reader is disposed or has no buffered bytes. Otherwise a leading
        /// IAC byte sends the input to HandleTelnetCommand, and any other byte sends it to
        /// Terminal.Input. Only the first byte is peeked here; the handlers consume the bytes.
        /// </summary>
        private bool HandleInput(TelnetReader reader)
        {
            if (reader.IsDisposed || reader.Count <= 0)
            {
                return false;
            }

            byte b = reader.Peek(0);
            if (b == Telnet.Constants.IAC)
            {
                return this.HandleTelnetCommand(reader);
            }

            return this.Terminal.Input(reader);
        }

        /// <summary>
        /// Starts DoWaitForAuth without awaiting it, so Setup keeps going while the timer id is
        /// fetched.
        /// </summary>
        private void WaitForAuth()
        {
            this.DoWaitForAuth().Coroutine();
        }

        /// <summary>
        /// The timer is registered inside the posted context, and its id is stored when the result
        /// comes back through Service.Dispatch.
        /// </summary>
        private async ETVoid DoWaitForAuth()
        {
            this.m_TimerId = await this.WaitMainThread(() =>
            {
                return TimerComponent.Instance.Delay(30 * 1000, this.OnAuthTimeout);
            });
        }

        /// <summary>
        /// The timer callback does not run the timeout directly; it hands DoAuthTimeout to
        /// Service.Dispatch.
        /// </summary>
        private void OnAuthTimeout()
        {
            this.Service?.Dispatch(this.DoAuthTimeout, "TelnetClient.OnAuthTimeout");
        }

        /// <summary>
        /// Clears the stored timer id first, since this timer has fired. It acts only if the login
        /// never succeeded and the client is not disposed (Writer is still set).
        /// </summary>
        private void DoAuthTimeout()
        {
            this.m_TimerId = 0;

            if(!this.Authed && this.Writer != null)
            {
                this.Write("\r\n\r\nAuthenticate timeout!!!");
                this.Quit();
            }
        }

        /// <summary>
        /// Clears the field before posting the removal, so a second call cannot remove the same
        /// timer twice. The removal itself runs in the posted context.
        /// </summary>
        private void DeleteTimer()
        {
            if (this.m_TimerId != 0)
            {
                long timerId = this.m_TimerId;
                this.m_TimerId = 0;
                TelnetClient.PostMainThread(()=> 
                {
                    TimerComponent.Instance.Remove(timerId);
                });
            }
        }

        private static void PostMainThread(Action action)
        {
            OneThreadSynchronizationContext.Instance.Post(action);
        }

        /// <summary>
        /// Posts the async function to OneThreadSynchronizationContext and completes the returned
        /// task through Service.Dispatch with either success or the caught exception. If Service is
        /// null by then, the task is never completed.
        /// </summary>
        private ETTask WaitMainThread(Func<ETTask> function)
        {
            ETTask wait = ETTask.Create(false);
            OneThreadSynchronizationContext.Instance.Post(async () =>
            {
                try
                {
                    await function();
                    this.Service?.Dispatch(() =>
                    {
                        wait.SetResult();
                    }, "TelnetClient.Wait");
                }
                catch (Exception ex)
                {
                    this.Service?.Dispatch(() =>
                    {
                        wait.SetException(ex);
                    }, "TelnetClient.Wait");
                }
            });
            return wait;
        }

        /// <summary>
        /// Works like the async overload, but runs a synchronous function and passes its return
        /// value back as the task result.
        /// </summary>
        private ETTask<T> WaitMainThread<T>(Func<T> action)
        {
            ETTask<T> wait = ETTask.Create<T>(false);
            OneThreadSynchronizationContext.Instance.Post(() =>
            {
                try
                {
                    T rt = action();
                    this.Service?.Dispatch(() =>
                    {
                        wait.SetResult(rt);
                    }, "TelnetClient.Wait");
                }
                catch (Exception ex)
                {
                    this.Service?.Dispatch(() =>
                    {
                        wait.SetException(ex);
                    }, "TelnetClient.Wait");
                }
            });
            return wait;
        }

        /// <summary>
        /// Same pattern for an async function that returns a value: the awaited result or exception
        /// is passed back through Service.Dispatch.
        /// </summary>
        private ETTask<T> Wait<T>(Func<ETTask<T>> function)
        {
            ETTask<T> wait = ETTask<T>.Create(false);
            OneThreadSynchronizationContext.Instance.Post(async () =>
            {
                try
                {
                    T result = await function();
                    this.Service?.Dispatch(() =>
                    {
                        wait.SetResult(result);
                    }, "TelnetClient.Wait");
                }
                catch (Exception ex)
                {
                    this.Service?.Dispatch(() =>
                    {
                        wait.SetException(ex);
                    }, "TelnetClient.Wait");
                }
            });
            return wait;
        }

        #endregion

        #region Telnet

        /// <summary>
        /// Seek(1) steps over the IAC byte that HandleInput peeked at. IAC IAC is an escaped data
        /// byte 255 and is given to Terminal. An ARE YOU THERE request gets a visible reply, NOP is
        /// ignored, and any other command byte throws.
        /// </summary>
        private bool HandleTelnetCommand(TelnetReader reader)
        {
            reader.Seek(1);

            byte command = reader.ReadByte();
            switch (command)
            {
                case 250: //SB
                case 251: //WILL
                case 252: //WON’T
                case 253: //DO
                case 254: //DON’T
                    byte option = reader.ReadByte();
                    this.HandleNegotiate(command, option, reader);
                    break;
                case Telnet.Constants.IAC: //IAC
                    this.Terminal.Add(command);
                    break;
                case 246: // ARE YOU THERE
                    this.Write(Telnet.Terminal.NewLine + "[-Yes-]" + Telnet.Terminal.NewLine);
                    break;
                case 241: // NOP
                    break;
                default:
                    throw new NotImplementedException($"The telnet command of {command} is not implemented.");
            }

            return true;
        }

        /// <summary>
        /// Sends each known option to its own handler. Unknown options are refused: DO or DONT gets
        /// WONT, WILL or WONT gets DONT, and a subnegotiation is skipped up to 240, the SE byte
        /// that ends it.
        /// </summary>
        private void HandleNegotiate(byte command, byte option, TelnetReader reader)
        {
            switch (option)
            {
                // EOR
                case 25:
                // TRANSMIT BINARY
                case 0:
                    this.Negotiate(command, option, reader);
                    break;
                // ECHO
                case 1:
                    this.NegotiateEcho(command, option, reader);
                    break;
                // SUPPRESS GO AHEAD (SGA)
                case 3:
                    this.NegotiateSuppressGoAhead(command, option, reader);
                    break;
                // STATUS
                case 5:
                    this.NegotiateStatus(command, option, reader);
                    break;
                // TIMING MARK 
                case 6:
                    this.NegotiateTimingMark(command, option, reader);
                    break;
                // TERMINAL TYPE
                case 24:
                    this.NegotiateTerminalType(command, option, reader);
                    break;
                // NAWS
                case 31:
                    this.NegotiateWindowSize(command, option, reader);
                    break;
                // LINEMODE (LINE)
                case 34:
                    this.NegotiateLinemode(command, option, reader);
                    break;
                // CHARSET
                case 42:
                    this.NegotiateCharset(command, option, reader);
                    break;
                // AUTHENTICATION
                case 37:
                    this.NegotiateAuthentication(command, option, reader);
                    break;
                // ENCRYPT
                case 38:
                    this.NegotiateEncryption(command, option, reader);
                    break;
                // LOGOUT
                case 18:
                    this.NegotiateLogout(command, option, reader);
                    break;
                default:
                    switch (command)
                    {
                        case  253:
                        case  254:
                            this.Writer.Wont(option);
                            break;
                        case 251:
                        case 252:
                            this.Writer.Dont(option);
                            break;
                        case 250:
                            this.Reader.SkipUntil(240);
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// A client WILL or WONT is answered only when it changes the current state, which keeps
        /// the two sides from sending acknowledgements back and forth forever. DO and DONT change
        /// the flag without a reply.
        /// </summary>
        private void NegotiateEcho(byte command, byte option, TelnetReader reader)
        {
            switch (command)
            {
                //WILL
                case 251:
                    if (!this.Echo)
                    {
                        this.Echo = true;
                        this.Writer.Do(option);
                    }
                    break;
                //WON'T
                case 252:
                    if (this.Echo)
                    {
                        this.Echo = false;
                        this.Writer.Dont(option);
                    }
                    break;
                //DO
                case 253:
                    this.Echo = true;
                    break;
                //DON'T
                case 254:
                    this.Echo = false;
                    break;
            }
        }

        private void NegotiateSuppressGoAhead(byte command, byte option, TelnetReader reader)
        {
            this.Negotiate(command, option, reader);
        }

        /// <summary>
        /// A subnegotiation reads the subcommand byte and the option data, and logs the data as
        /// UTF-8 only when the subcommand is IS (0). A client WILL is answered with a STATUS
        /// subnegotiation carrying 1, and a DO is refused.
        /// </summary>
        private void NegotiateStatus(byte command, byte option, TelnetReader reader)
        {
            switch (command)
            {
                // SB   ( sub negotiation )
                case 250:
                    byte action = reader.ReadByte();
                    var status = reader.ReadOptions();
                    if (action == 0) // IS
                    {
                        Log.Info(Encoding.UTF8.GetString(status));
                    }
                    break;
                // WILL
                case 251:
                    this.Writer.Option(option, 1);
                    break;
                // WONT
                case 252:
                    break;
                // DO
                case 253:
                    this.Writer.Wont(option);
                    break;
                // DONT
                case 254:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Agrees to a timing mark in either direction. WONT and DONT get no reply.
        /// </summary>
        private void NegotiateTimingMark(byte command, byte option, TelnetReader reader)
        {
            switch (command)
            {
                //WILL
                case 251:
                    this.Writer.Do(option);
                    break;
                //DO
                case 253:
                    this.Writer.Will(option);
                    break;
            }
        }

        /// <summary>
        /// An IS (0) subnegotiation stores the reported type as UTF-8 text. A WILL is answered with
        /// subnegotiation 1 to ask for the type, and a DO is refused, since the server has no
        /// terminal type to send.
        /// </summary>
        private void NegotiateTerminalType(byte command, byte option, TelnetReader reader)
        {
            switch (command)
            {
                // SB
                case 250:
                    byte action = reader.ReadByte();
                    byte[] type = reader.ReadOptions();
                    if (action == 0)
                    {
                        this.SetTerminalType(Encoding.UTF8.GetString(type));
                    }
                    break;
                // WILL
                case 251:
                    this.Writer.Option(option, 1);
                    break;
                //DO
                case 253:
                    this.Writer.Wont(option);
                    break;
            }
        }

        /// <summary>
        /// NAWS data holds the width and then the height as two big-endian 16-bit values. For
        /// example, bytes 0, 80, 0, 24 give width (0 &lt;&lt; 8) + 80 = 80 and height 24. The
        /// client's WILL is accepted and a DO is refused.
        /// </summary>
        private void NegotiateWindowSize(byte command, byte option, TelnetReader reader)
        {
            switch (command)
            {
                // SB
                case 250:
                    byte[] size = reader.ReadOptions();
                    this.SetWindowSize((size[0] << 8) + size[1], (size[2] << 8) + size[3]);
                    break;
                //WILL
                case 251:
                    this.Writer.Do(option);
                    break;
                //DO
                case 253:
                    this.Writer.Wont(option);
                    break;
            }
        }

        /// <summary>
        /// Charset subnegotiation data is read and dropped. WILL is answered with subcommand 1, and
        /// DO is answered with subcommand 0 carrying the UTF-8 bytes of "utf-8". Other commands get
        /// no reply.
        /// </summary>
        private void NegotiateCharset(byte command, byte option, TelnetReader reader)
        {   
            switch (command)
            {
                // SB
                case 250:
                    reader.ReadOptions();
                    break;
                case 251:
                    this.Writer.Option(option, 1);
                    break;
                case 253:
                    this.Writer.Option(option, 0, Encoding.UTF8.GetBytes("utf-8"));
                    break;
            }
        }

        /// <summary>
        /// Only the client's WILL is answered, with DO. Other linemode commands and data get no
        /// reply.
        /// </summary>
        private void NegotiateLinemode(byte command, byte option, TelnetReader reader)
        {
            switch (command)
            {
                case 251: //WILL
                    this.Writer.Do(option);
                    break;
            }
        }

        /// <summary>
        /// Either direction of LOGOUT is acknowledged first and then the client is disposed, so the
        /// reply is written before the writer is released.
        /// </summary>
        private void NegotiateLogout(byte command, byte option, TelnetReader reader)
        {
            switch (command)
            {
                case 251: //WILL
                    this.Writer.Do(option);
                    this.Quit();
                    break;
                case 253: //DO
                    this.Writer.Will(option);
                    this.Quit();
                    break;
            }
        }

        /// <summary>
        /// A subnegotiation reads one subcommand byte and drops the rest of the data. WILL is
        /// answered with subcommand 1, and DO and the refusals get no reply.
        /// </summary>
        private void NegotiateAuthentication(byte command, byte option, TelnetReader reader)
        {
            switch (command)
            {
                case 250: //SB
                    reader.ReadByte();
                    reader.ReadOptions();
                    break;
                case 251:
                    this.Writer.Option(option, 1);
                    break;
            }
        }
        /// <summary>
        /// Same handling as authentication: subnegotiation data is read and dropped, and only WILL
        /// is answered, with subcommand 1.
        /// </summary>
        private void NegotiateEncryption(byte command, byte option, TelnetReader reader)
        {
            switch (command)
            {
                case 250: //SB
                    reader.ReadByte();
                    reader.ReadOptions();
                    break;
                case 251:
                    this.Writer.Option(option, 1);
                    break;
            }
        }

        /// <summary>
        /// Accepts every request as given: WILL gets DO, WONT gets DONT, DO gets WILL and DONT gets
        /// WONT. Subnegotiation data is skipped up to the SE byte 240. Used for TRANSMIT BINARY,
        /// EOR and SUPPRESS GO AHEAD.
        /// </summary>
        private void Negotiate(byte command, byte option, TelnetReader reader)
        {
            switch (command)
            {
                // SB WILL DO WONT DONT
                case 250:
                    reader.SkipUntil(240);
                    break;
                case 251: //WILL
                    this.Writer.Do(option);
                    break;
                case 252: //WONT
                    this.Writer.Dont(option);
                    break;
                case 253: //DO
                    this.Writer.Will(option);
                    break;
                case 254: //DONT
                    this.Writer.Wont(option);
                    break;
            }
        }

        #endregion

        public override void Send(MemoryStream stream)
        {
            throw new NotImplementedException();
        }

        public override MemoryStream Stream => throw new NotImplementedException();
    }
}
