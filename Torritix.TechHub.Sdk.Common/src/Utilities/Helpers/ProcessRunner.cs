/*
 * Runs executables from one working directory, but only after checking that directory. The
 * directory must exist, and unless it is the system directory, every .dll and .exe directly inside
 * it must pass SignatureValidator.ValidateAnySignature. RunProcess validates, builds a hidden
 * Process with redirected output, starts it, begins asynchronous stdout reading and hands back an
 * AsyncProcess wrapper. A failed Validate clears the working directory, so every later check fails
 * at the empty-directory test.
 */
using System.Diagnostics;
using System.Security.Cryptography;

using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
/// ProcessRunner class
/// </summary>
public class ProcessRunner : IProcessRunner
{
    /// <summary>
    /// Stored without a trailing separator, so that it matches _workingDir, which the constructor
    /// trims the same way; the lookup ignores case.
    /// </summary>
    private readonly HashSet<string> _allowDirectoryList = new(StringComparer.OrdinalIgnoreCase)
    {
        // %WINDIR%\System32, typically %SystemRoot%\System32
        Environment.SystemDirectory.TrimEnd(Path.DirectorySeparatorChar,  Path.AltDirectorySeparatorChar)
    };

    private string _workingDir;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessRunner"/> class.
    /// </summary>
    /// <param name="workingDir">The working directory.</param>
    public ProcessRunner(string workingDir)
    {
        if (string.IsNullOrEmpty(workingDir))
        {
            throw new DtpException("RunProcess: Failed to start");
        }

        // For example, "C:\Tools\" becomes "C:\Tools", so the allow-list lookup compares paths of
        // the same form.
        _workingDir = Path.GetFullPath(workingDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
    }

    /// <inheritdoc />
    public bool IsValid()
    {
        return IsValidDirectory(_workingDir).val;
    }

    /// <inheritdoc />
    public void Validate()
    {
        var (val, exception) = IsValidDirectory(_workingDir);
        if (val)
        {
            return;
        }

        // Once cleared, IsValid, Validate and RunProcess all fail with "No working directory" from
        // then on, even if the directory later becomes valid.
        _workingDir = String.Empty;
        throw exception;
    }

    private (bool val, CryptographicException exception) IsValidDirectory(string directory)
    {
        if (string.IsNullOrEmpty(directory))
        {
            return (false, new CryptographicException("IProcessRunner: No working directory was provided"));
        }

        if (!Directory.Exists(directory))
        {
            return (false, new CryptographicException("IProcessRunner: The provided working directory does not exist"));
        }

        // Directories on the allow-list skip the per-file signature checks entirely.
        if (_allowDirectoryList.Contains(directory))
        {
            return (true, null);
        }

        try
        {
            // GetFiles with only a pattern lists just the top level, so files in subdirectories
            // are not checked.
            foreach (var file in Directory.GetFiles(directory, "*"))
            {
                // Lower-casing lets ".DLL" or ".Exe" match as well.
                var ext = Path.GetExtension(file).ToLower();
                if (ext.Equals(".dll") || ext.Equals(".exe"))
                {
                    // Any exception here, whether from a bad signature or an unreadable file,
                    // stops the loop, and the catch below turns it into a failed result.
                    SignatureValidator.ValidateAnySignature(file);
                }
            }
            return (true, null);
        }
        catch (Exception e)
        {
            return (false, new CryptographicException("IProcessRunner: Validation failed", e));
        }
    }

    private IAsyncProcess BuildProcess(string fileName,  string args = null, DataReceivedEventHandler processOutputHandler = null, RunTestProcessExitedHandler processExitedHandler = null)
    {
        Process p = new()
        {
            StartInfo = new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true,
                UseShellExecute = false,
                FileName = _workingDir + "\\" + fileName,
                WorkingDirectory = _workingDir,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                Arguments = args ?? ""
            }
       };
        // Without this, Process never raises Exited, and processExitedHandler would not run.
        p.EnableRaisingEvents = true;

        if (processOutputHandler != null)
        {
            p.OutputDataReceived += processOutputHandler;
        }

        if (processExitedHandler != null)
        {
            // The sender is cast back to Process so the handler gets the exiting process.
            p.Exited += (s, e) => processExitedHandler(s as Process, e);
        }

        return new AsyncProcess(p);
    }
    /// <inheritdoc />
    public Task<IAsyncProcess> RunProcess(
        string fileName,
        string args,
        DataReceivedEventHandler processOutputHandler,
        RunTestProcessExitedHandler processExitedHandler,
        CancellationToken cancellationToken)
    {
        Validate();
        var p = BuildProcess(fileName, args, processOutputHandler, processExitedHandler);

        p.Start();
        // Asynchronous line reading can only begin after Start; from then on each stdout line goes
        // to processOutputHandler.
        p.BeginOutputReadLine();

        // The process is already running when this already-completed task is returned.
        return Task.FromResult(p);
    }

    private class AsyncProcess : IAsyncProcess
    {
        private readonly Process _process;

        public AsyncProcess(Process p)
        {
            _process = p;
        }

        public async Task<string> GetStdErrAsync()
        {
            return await _process.StandardError.ReadToEndAsync().ConfigureAwait(false);
        }

        public void Start()
        {
            _process.Start();
        }

        public void BeginOutputReadLine()
        {
            _process.BeginOutputReadLine();
        }

        public async Task WaitForExitAsync(CancellationToken cancellationToken)
        {
            await _process.WaitForExitAsync(cancellationToken).ConfigureAwait(false);
        }

        public Task<int> GetExitCode()
        {
            // Process.ExitCode throws until the process has exited, so call this after
            // WaitForExitAsync or Kill.
            return Task.FromResult(_process.ExitCode);
        }

        public Task Kill()
        {
            // Passing true kills the whole process tree; the returned task completes once the
            // process has exited.
            _process.Kill(true);
            return _process.WaitForExitAsync();
        }
    }
}
