/*
 * Wraps an OMS+ client session as the drive connection: ReconnectInternal logs the client session
 * in, legitimates it when required, probes it, and may then log in with the stored credentials to
 * obtain a session token. Batch parameter reads pass that token to their readers. Raw commands go
 * to a pool of CommandRunner objects chosen in turn under runnersLock. Disconnect flushes and
 * empties that pool, waits for running jobs, closes the session with the token and disposes the
 * context. Reads, probes, logins and commands first check that a usable context exists and no
 * close is under way; otherwise they return E_NO_CONNECTION results rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.ES.OmsPlus;
using ClientSession = Siemens.Automation.OMSPlus.Managed.ClientSession;
using Error = Siemens.Automation.OMSPlus.Managed.Error;

namespace App.ParameterBlocks
{
	internal sealed class SessionConnection : Siemens.ES.OmsPlus.IConnection
	{
		/// <summary>
		/// The five service fields stay null until CreateServices runs, which happens only after a
		/// successful ReconnectInternal called with justGetSession false.
		/// </summary>
		private BasicDriveService basicService;

		private BicoService bicoService;

		private DeviceFileService applicationService;

		private TraceService traceService;

		private FkgService fkgService;

		private SessionContext sessionContext;

		private ClientSession clientSession;

		private string userName;

		/// <summary>
		/// Stored as a SecureString because both Legitimate and LoginCommand take the password in
		/// that form.
		/// </summary>
		private SecureString password;

		/// <summary>
		/// True only while Disconnect is tearing down; the entry checks then report no connection
		/// so new work is refused.
		/// </summary>
		private bool isClosing;

		/// <summary>
		/// Set by LoginAsync, handed to both batch readers, sent by CloseSessionAsync and cleared
		/// there.
		/// </summary>
		private byte[] sessionToken;

		/// <summary>
		/// Pool of command channels; GetCommandRunner, CreateCommandRunner and Disconnect change it
		/// only while holding runnersLock.
		/// </summary>
		private List<CommandRunner> commandRunners = new List<CommandRunner>();

		/// <summary>
		/// Cursor for picking runners in turn in GetCommandRunner; it advances once for each runner
		/// examined.
		/// </summary>
		private int nextRunnerIndex = -1;

		private readonly object runnersLock = new object();

		public SessionConnection(string userName, string password, ClientSession clientSession)
		{
			this.userName = userName;
			this.password = SecureStringConverter.ToSecureString(password);
			this.clientSession = clientSession;
		}

		private bool IsClosing
		{
			get
			{
				return this.isClosing;
			}
			set
			{
				this.isClosing = value;
			}
		}

		public byte[] SessionToken
		{
			get
			{
				return this.sessionToken;
			}
			set
			{
				this.sessionToken = value;
			}
		}

		bool Siemens.ES.OmsPlus.IConnection.IsConnected()
		{
			// Reflects only the client session's L4 status, not whether sessionContext exists or
			// is usable.
			return clientSession.L4Status == L4Statuses.Connected;
		}

		internal SessionContext Session => sessionContext;

		public ClientSession ClientSession => clientSession;

		public Task<OnlineError> UploadStreamAsync(MemoryStream destFile, string srcFile, CancellationToken token, IProgress progress)
		{
			return new StreamUploadJob(this.sessionContext).RunAsync(destFile, srcFile, token, progress);
		}

		public Task<OnlineError> UploadStreamAlternateAsync(MemoryStream destFile, string destPath, CancellationToken token, IProgress progress)
		{
			return new StreamUploadAlternateJob(this.sessionContext).RunAsync(destFile, destPath, token, progress);
		}

		/// <summary>
		/// Gives a completed task so ExecuteCommand can take .Result without blocking.
		/// </summary>
		private static Task<CCICmdResult> CreateNoConnectionResult()
		{
			CCICmdResult result = new CCICmdResult(eCCIErrorType.E_CONNECTION_ERROR, OnlineError.FromInternalError(eInternalErrorType.E_NO_CONNECTION));
			return TaskHelpers.FromResult<CCICmdResult>(result);
		}

		/// <summary>
		/// Produces one failed access per requested parameter, so callers still get an answer for
		/// each item they asked for.
		/// </summary>
		private static Task<IEnumerable<IParameterAccess>> CreateNoConnectionResults(IEnumerable<IParameter> params_)
		{
			return TaskHelpers.FromResult<IEnumerable<IParameterAccess>>(ParameterAccessHelper.CreateAccesses(OnlineError.FromInternalError(eInternalErrorType.E_NO_CONNECTION), params_));
		}

		/// <summary>
		/// Steps run in order: session login and legitimation, probe, optional credential login,
		/// then services. An early failure returns that step's error.
		/// </summary>
		public OnlineError ReconnectInternal(bool justGetSession = false)
		{
			OnlineError onlineError = this.LoginSession();
			if (!onlineError.Succeeded)
			{
				return onlineError;
			}
			OnlineError loginError = new OnlineError(true);
			// Blocks on the probe. When the context is unusable the probe returns (true,
			// E_NO_CONNECTION), so Item1 true leads to a credential login.
			Tuple<bool, OnlineError> result = this.ProbeConnectionAsync().Result;
			// A type-specific code of 4 from the probe ends the reconnect with that error before
			// any login is attempted.
			if (result.Item2.TypeSpecificErroCode == 4L)
			{
				return result.Item2;
			}
			if (result.Item1)
			{
				// The login is refused locally when the user name and the password are both empty.
				if (string.IsNullOrEmpty(this.userName) && this.password.Length == 0)
				{
					return new OnlineError(eOnlineErrorType.E_ONLINE_AUTHENTICATION_PASSWORD_EMPTY, 0);
				}
				loginError = this.LoginAsync(this.userName, this.password).Result;
			}
			// If the probe did not ask for a login, loginError stays the success value created
			// above.
			if (loginError.Succeeded && !justGetSession)
			{
				this.CreateServices();
			}
			return loginError;
		}

		private OnlineError LoginSession()
		{
			// Cleared first so any failure below leaves the connection reporting no connection.
			this.sessionContext = null;
			if (!this.clientSession.Login().Succeeded)
			{
				return new OnlineError(eOnlineErrorType.E_CONNECTIOIN_ERROR, 0);
			}
			bool flag;
			// Legitimation is checked at the Read level, and user name and password are sent only
			// when the session demands them.
			this.clientSession.IsLegitimationRequired(ServiceLegitimationLevel.Read, out flag);
			if (flag)
			{
				Error error = this.clientSession.Legitimate(LegitimationMode.UserPassword, this.userName, this.password);
				if (error.Failed)
				{
					return new OnlineError(eOnlineErrorType.E_CONNECTION_LEGITIMIZATION_FAILED, 0);
				}
			}
			this.sessionContext = new SessionContext(this.clientSession);
			return new OnlineError(eOnlineErrorType.NO_ERROR, 0);
		}

		internal void Disconnect()
		{
			// A second call during teardown, or a call with no context, does nothing.
			if (this.IsClosing || this.sessionContext == null)
			{
				return;
			}
			object obj = this.runnersLock;
			// The whole teardown holds runnersLock, so GetCommandRunner cannot hand out a runner
			// while the pool is being emptied.
			lock (obj)
			{
				foreach (CommandRunner runner in this.commandRunners)
				{
					runner.TryRunCommand();
				}
				this.commandRunners.Clear();
				// Set before waiting so calls arriving during the wait get no-connection results
				// instead of starting new jobs.
				this.IsClosing = true;
				Task.WaitAll(this.sessionContext?.RunningJobs().Values.ToArray<Task>() ?? new Task[0]);
				// Waits for the close command because the context it uses is disposed right after.
				this.CloseSessionAsync().Wait();
				this.sessionContext?.Dispose();
				this.sessionContext = null;
				this.IsClosing = false;
			}
		}

		public Task<IEnumerable<IParameterAccess>> ReadParametersAsync(ushort readIntervalInMs, IEnumerable<IParameter> params_)
		{
			// Materialized once so the empty check, the reader and the fallback all see the same
			// items.
			IParameter[] @params = params_.ToArray<IParameter>();
			if (!@params.Any<IParameter>())
			{
				return TaskHelpers.FromResult<IEnumerable<IParameterAccess>>(new List<IParameterAccess>());
			}
			if (this.sessionContext == null || !this.sessionContext.IsUsable() || this.IsClosing)
			{
				return CreateNoConnectionResults(@params);
			}
			ParameterBatchReader reader = new ParameterBatchReader(this.sessionContext, 1024, this.SessionToken);
			Task<IEnumerable<IParameterAccess>> readTask = reader.RunAsync(@params, readIntervalInMs);

			// An empty reader result is replaced by no-connection accesses. For example, three
			// parameters and no results give three accesses carrying E_NO_CONNECTION.
			return TaskHelpers.ObserveContinuation<IEnumerable<IParameterAccess>>(readTask, delegate(Task t)
			{
				if (readTask.Result.Any<IParameterAccess>())
				{
					return readTask.Result;
				}
				return CreateNoConnectionResults(@params).Result;
			});
		}

		public Task<IEnumerable<IParameterAccess>> ReadParametersAsync(ushort accessIntervalInMs, IEnumerable<IParameterAccess> paramAccesses)
		{
			IParameterAccess[] pAccesses = paramAccesses.ToArray<IParameterAccess>();
			if (!pAccesses.Any<IParameterAccess>())
			{
				return TaskHelpers.FromResult<IEnumerable<IParameterAccess>>(new List<IParameterAccess>());
			}
			if (this.sessionContext == null || !this.sessionContext.IsUsable() || this.IsClosing)
			{
				// The fallback is built from each access's ParameterDescription, giving one failed
				// access per input access.
				return CreateNoConnectionResults(from a in pAccesses
				select a.ParameterDescription);
			}
			ParameterAccessBatchReader reader = new ParameterAccessBatchReader(this.sessionContext, 1024, this.SessionToken);
			Task<IEnumerable<IParameterAccess>> accessTask = reader.RunAsync(pAccesses, accessIntervalInMs);

			return TaskHelpers.ObserveContinuation<IEnumerable<IParameterAccess>>(accessTask, delegate(Task t)
			{
				if (accessTask.Result.Any<IParameterAccess>())
				{
					return accessTask.Result;
				}
				return CreateNoConnectionResults((from a in pAccesses
				select a.ParameterDescription)).Result;
			});
		}

		public Task<Tuple<bool, OnlineError>> ProbeConnectionAsync()
		{
			if (this.sessionContext == null || !this.sessionContext.IsUsable() || this.IsClosing)
			{
				// Without a usable context no probe is sent. The device is not contacted, and true
				// signals that a login is still needed.
				return TaskHelpers.FromResult<Tuple<bool, OnlineError>>(new Tuple<bool, OnlineError>(true, OnlineError.FromInternalError(eInternalErrorType.E_NO_CONNECTION)));
			}
			return new ConnectionStateProbe(this.sessionContext).RunAsync(null, -1);
		}

		private Task<OnlineError> LoginAsync(string userName, SecureString password)
		{
			if (this.sessionContext == null || !this.sessionContext.IsUsable() || this.IsClosing)
			{
				return TaskHelpers.FromResult<OnlineError>(OnlineError.FromInternalError(eInternalErrorType.E_NO_CONNECTION));
			}
			Tuple<string, SecureString> parameters = new Tuple<string, SecureString>(userName, password);
			LoginCommand loginCommand = new LoginCommand(this.sessionContext);
			Task<ReadResult> loginTask = loginCommand.RunAsync(parameters, -1);
			return TaskHelpers.ObserveContinuation<OnlineError>(loginTask, delegate(Task t)
			{
				// The token is kept when the login succeeded, and also when it failed but still
				// returned data.
				if (loginTask.Result.Error.Succeeded || loginTask.Result.Data != null)
				{
					this.SessionToken = loginTask.Result.Data;
				}
				return loginTask.Result.Error;
			});
		}

		private Task<OnlineError> CloseSessionAsync()
		{
			// With no usable context nothing can be sent, so the token is dropped and
			// E_NO_CONNECTION is returned.
			if (this.sessionContext == null || !this.sessionContext.IsUsable())
			{
				this.SessionToken = null;
				return TaskHelpers.FromResult<OnlineError>(OnlineError.FromInternalError(eInternalErrorType.E_NO_CONNECTION));
			}
			// With no token there is no session to close, and a non-failure result is returned
			// without sending anything.
			if (this.SessionToken == null)
			{
				return TaskHelpers.FromResult<OnlineError>(OnlineError.FromInternalError(eInternalErrorType.None));
			}
			Task<OnlineError> result = new SessionCloseCommand(this.sessionContext).RunAsync(this.SessionToken, -1);
			// The token is cleared as soon as the close is started, without waiting for its
			// result.
			this.SessionToken = null;
			return result;
		}

		internal Task<OnlineError> LegitimateAsync(string userName, SecureString oldPassword, SecureString newPassword)
		{
			if (this.sessionContext == null || !this.sessionContext.IsUsable() || this.IsClosing)
			{
				// An unusable context also drops the token, so a later close sends nothing.
				this.SessionToken = null;
				return TaskHelpers.FromResult<OnlineError>(OnlineError.FromInternalError(eInternalErrorType.E_NO_CONNECTION));
			}
			Tuple<string, SecureString, SecureString> parameters = new Tuple<string, SecureString, SecureString>(userName, oldPassword, newPassword);
			return new LegitimateCommand(this.sessionContext).RunAsync(parameters, -1);
		}

		public CommandRunner FindCommandSlot(int sequence)
		{
			foreach (CommandRunner runner in this.commandRunners)
			{
				// Only suspended runners match. The first one with the requested sequence wins,
				// and null means none was found.
				if (runner != null && runner.Sequence() == sequence && runner.IsSuspended)
				{
					return runner;
				}
			}
			return null;
		}

		private ValueTuple<CommandRunner, CCICmdResult> GetCommandRunner()
		{
			object obj = this.runnersLock;
			lock (obj)
			{
				CommandRunner runner = null;
				// Examines at most Count runners starting from the cursor and returns the first
				// one not suspended. If the pool is empty or every runner is suspended, a new one
				// is created.
				for (int i = this.commandRunners.Count; i > 0; i--)
				{
					int index = this.nextRunnerIndex++ % this.commandRunners.Count;
					runner = this.commandRunners.ElementAt(index);
					if (!runner.IsSuspended)
					{
						return new ValueTuple<CommandRunner, CCICmdResult>(runner, new CCICmdResult(eCCIErrorType.OK));
					}
				}
				// The lock is re-entrant, so CreateCommandRunner taking runnersLock again on this
				// thread does not block.
				return this.CreateCommandRunner();
			}
		}

		private ValueTuple<CommandRunner, CCICmdResult> CreateCommandRunner()
		{
			object obj = this.runnersLock;
			lock (obj)
			{
				CommandRunner runner = new CommandRunner(this);
				CCICmdResult ccicmdResult = runner.Connect();
				// A runner that fails Connect is not pooled; its failed result is returned with a
				// null runner.
				if (!ccicmdResult.Succeeded)
				{
					return new ValueTuple<CommandRunner, CCICmdResult>(null, ccicmdResult);
				}
				if (this.commandRunners == null)
				{
					this.commandRunners = new List<CommandRunner>();
				}
				this.commandRunners.Add(runner);
				return new ValueTuple<CommandRunner, CCICmdResult>(runner, new CCICmdResult(eCCIErrorType.OK));
			}
		}

		public CCICmdResult ExecuteCommand(uint agCode, List<uint> buf, CancellationToken cancellationToken)
		{
			// Cancellation is checked before connection state, so a canceled call reports
			// E_JOBCANCELED_ERROR even when disconnected.
			if (cancellationToken.IsCancellationRequested)
			{
				return new CCICmdResult(eCCIErrorType.E_JOBCANCELED_ERROR);
			}
			if (this.sessionContext == null || !this.sessionContext.IsUsable() || this.IsClosing)
			{
				return CreateNoConnectionResult().Result;
			}
			ValueTuple<CommandRunner, CCICmdResult> valueTuple = this.GetCommandRunner();
			if (!valueTuple.Item2.Succeeded)
			{
				return valueTuple.Item2;
			}
			// Sends synchronously on the chosen runner and returns its result unchanged.
			return valueTuple.Item1.SendCommand(agCode, buf, cancellationToken);
		}

		private void CreateServices()
		{
			this.basicService = new BasicDriveService(this);
			this.bicoService = new BicoService(this);
			this.applicationService = new DeviceFileService(this);
			this.traceService = new TraceService(this);
			this.fkgService = new FkgService(this);
		}

		Siemens.ES.OmsPlus.OnlineError Siemens.ES.OmsPlus.IConnection.Reconnect()
		{
			// Passes justGetSession true, so this interface reconnect logs in again but keeps the
			// existing service objects and does not create new ones.
			return this.ReconnectInternal(true);
		}

		Siemens.ES.OmsPlus.IBasicService Siemens.ES.OmsPlus.IConnection.BasicService
		{
			get
			{
				return this.basicService;
			}
		}

		Siemens.ES.OmsPlus.IBicoService Siemens.ES.OmsPlus.IConnection.BicoService
		{
			get
			{
				return this.bicoService;
			}
		}

		Siemens.ES.OmsPlus.IApplicationService Siemens.ES.OmsPlus.IConnection.ApplicationService
		{
			get
			{
				return this.applicationService;
			}
		}

		Siemens.ES.OmsPlus.ITraceService Siemens.ES.OmsPlus.IConnection.TraceService
		{
			get
			{
				return this.traceService;
			}
		}

		Siemens.ES.OmsPlus.IFKGService Siemens.ES.OmsPlus.IConnection.FKGService
		{
			get
			{
				return this.fkgService;
			}
		}
	}
}
