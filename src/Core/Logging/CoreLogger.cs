using Microsoft.Extensions.Logging;

namespace Core.Logging;

/// <summary>
/// Logger used by Core services.
/// </summary>
public interface ICoreLogger
{
    /// <summary>
    /// Logs an error with its exception.
    /// </summary>
    void Error(string message, Exception exception);
}

/// <summary>
/// Creates <see cref="ICoreLogger"/> instances per category.
/// </summary>
public interface ICoreLoggerFactory
{
    /// <summary>
    /// Creates a logger whose category is <typeparamref name="T"/>.
    /// </summary>
    ICoreLogger CreateLogger<T>();
}

/// <summary>
/// <see cref="ICoreLoggerFactory"/> that hands on to Microsoft.Extensions.Logging.
/// </summary>
public sealed class CoreLoggerFactory(ILoggerFactory loggerFactory) : ICoreLoggerFactory
{
    /// <inheritdoc />
    public ICoreLogger CreateLogger<T>() => new CoreLogger(loggerFactory.CreateLogger<T>());

    private sealed class CoreLogger(ILogger logger) : ICoreLogger
    {
        public void Error(string message, Exception exception) => logger.LogError(exception, "{Message}", message);
    }
}
