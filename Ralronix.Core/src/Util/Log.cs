using System;
using log4net;

namespace Ralronix.Core.Util {
    /// <summary>
    /// A log utility class.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Defines the name of the component.
        /// </summary>
        private string _componentName;
        /// <summary>
        /// Defines the log.
        /// </summary>
        private ILog _log;
        /// <summary>
        /// Defines the log level.
        /// </summary>
        private log4net.Core.Level _logLevel;

        /// <summary>
        /// Initializes a new instance of the <see cref="Log"/> class.
        /// </summary>
        /// <param name="componentName">The name of the component.</param>
        public Log(string componentName)
        {
            ComponentName = componentName;
        }

        /// <summary>
        /// Gets or sets the name of the component.
        /// </summary>
        /// <value>The name of the component.</value>
        public string ComponentName
        { 
            get
            {
                return _componentName;
            }
            set
            {
                _componentName = value;
                _log = LogManager.GetLogger(_componentName);
                // Saves the level from configuration so that TurnOn can restore it after TurnOff.
                _logLevel = ((log4net.Repository.Hierarchy.Logger)_log.Logger).Level;
            }
        }

        /// <summary>
        /// Turns the trace on.
        /// </summary>
        public void TurnOn() {
            ((log4net.Repository.Hierarchy.Logger)_log.Logger).Level = _logLevel;
        }

        /// <summary>
        /// Shutdowns this instance immediately.
        /// </summary>
        public void Shutdown()
        {
            // This shuts down log4net for the whole process, not just this component's logger.
            LogManager.Shutdown();
        }
 
        /// <summary>
        /// Turns the trace off.
        /// </summary>
        public void TurnOff() {
            ((log4net.Repository.Hierarchy.Logger)_log.Logger).Level = log4net.Core.Level.Off;
        }

        /// <summary>
        /// Sets the output.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public void SetOutput(string filename)
        {
            throw new NotImplementedException("'SetOutput' not implemented.");
        }

        /// <summary>
        /// Flushes the log buffer.
        /// </summary>
        /// <remarks>It flushes by setting the remote appender to a low buffer size and then reactivating.</remarks>
        public void Flush() {
            log4net.Repository.Hierarchy.Hierarchy hierarchyRepo = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();
            log4net.Appender.IAppender[] appenders = hierarchyRepo.GetAppenders();
            foreach (log4net.Appender.IAppender appender in appenders)
            {
                if (appender is log4net.Appender.RemotingAppender)
                {
                    log4net.Appender.RemotingAppender remoteAppender = appender as log4net.Appender.RemotingAppender;
                    // A buffer size of 1 together with ActivateOptions makes the remoting appender
                    // send each event immediately. The setting stays at 1 afterwards.
                    remoteAppender.Flush();
                    remoteAppender.BufferSize = 1;
                    remoteAppender.ActivateOptions();
                }
            }
        }
        
        /// <summary>
        /// Sets the remoting URI.
        /// </summary>
        /// <param name="uri">The URI.</param>
        public void SetRemotingUri(string uri) {
            log4net.Repository.Hierarchy.Hierarchy hierarchyRepo = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();
            log4net.Appender.IAppender[] appenders = hierarchyRepo.GetAppenders();
            foreach (log4net.Appender.IAppender appender in appenders)
            {
                if (appender is log4net.Appender.RemotingAppender)
                {
                    log4net.Appender.RemotingAppender remoteAppender = appender as log4net.Appender.RemotingAppender;
                    // Every remoting appender in the repository is pointed at uri +
                    // "/LoggingSink".
                    remoteAppender.Sink = uri + "/LoggingSink";
                    remoteAppender.ActivateOptions();
                }
            }
        }
        
        /// <summary>
        /// Writes the specified information message to the log.
        /// </summary>
        /// <param name="message">The information message.</param>
        public void Info(string message) 
        {
            // The level check skips message handling when the level is disabled; the other write
            // methods follow the same pattern.
            if (_log.IsInfoEnabled) 
            {
                _log.Info(message);
            }
        }

        /// <summary>
        /// Writes the specified debug message to the log.
        /// </summary>
        /// <param name="message">The debug message.</param>
        public void Debug(string message) 
        {
            if (_log.IsDebugEnabled) 
            {
                _log.Debug(message);
            }
        }

        /// <summary>
        /// Writes the specified warning message to the log.
        /// </summary>
        /// <param name="message">The warning message.</param>
        public void Warn(string message) 
        {
            if (_log.IsWarnEnabled) 
            {
                _log.Warn(message);
            }
        }

        /// <summary>
        /// Writes the specified error message to the log.
        /// </summary>
        /// <param name="message">The error message.</param>
        public void Error(string message) 
        {
            if (_log.IsErrorEnabled) 
            {
                _log.Error(message);
            }
        }

        /// <summary>
        /// Writes the specified error message and exception message to the log.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="ex">The exception.</param>
        public void Error(string message, Exception ex) 
        {
            if (_log.IsErrorEnabled) 
            {
                _log.Error(message, ex);
            }
        }

        /// <summary>
        /// Writes the specified fatal message to the log.
        /// </summary>
        /// <param name="message">The fatal message.</param>
        public void Fatal(string message) 
        {
            if (_log.IsFatalEnabled) 
            {
                _log.Fatal(message);
            }
        }

        /// <summary>
        /// Writes the specified fatal message and exception message to the log.
        /// </summary>
        /// <param name="message">The fatal message.</param>
        /// <param name="ex">The exception.</param>
        public void Fatal(string message, Exception ex)
        {
            if (_log.IsFatalEnabled) 
            {
                _log.Fatal(message, ex);
            }
        }
    }
}
