// Stand-in for Neon.Retry: retry policies that run an operation again when their transient
// detector accepts the exception it threw, waiting between attempts, up to a number of attempts.

using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

using Neon.Net;

namespace Neon.Retry
{
    /// <summary>
    /// Runs an operation, retrying it as the policy says.
    /// </summary>
    public interface IRetryPolicy
    {
        Task<TResult> InvokeAsync<TResult>(Func<Task<TResult>> action);
    }

    /// <summary>
    /// Runs the operation once.
    /// </summary>
    public class NoRetryPolicy : IRetryPolicy
    {
        public static NoRetryPolicy Instance { get; } = new NoRetryPolicy();

        public Task<TResult> InvokeAsync<TResult>(Func<Task<TResult>> action)
        {
            return action();
        }
    }

    /// <summary>
    /// The base of the policies that retry: the attempts and the interval before each retry.
    /// </summary>
    public abstract class RetryPolicyBase : IRetryPolicy
    {
        private readonly Func<Exception, bool> transientDetector;

        protected RetryPolicyBase(Func<Exception, bool> transientDetector, int maxAttempts)
        {
            this.transientDetector = transientDetector ?? (e => false);
            this.MaxAttempts       = Math.Max(1, maxAttempts);
        }

        public int MaxAttempts { get; }

        /// <summary>
        /// Returns the wait before the retry that follows the given failed attempt (1 based).
        /// </summary>
        protected abstract TimeSpan GetInterval(int attempt);

        public async Task<TResult> InvokeAsync<TResult>(Func<Task<TResult>> action)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    return await action();
                }
                catch (Exception e) when (attempt < MaxAttempts && transientDetector(e))
                {
                    await Task.Delay(GetInterval(attempt));
                }
            }
        }
    }

    /// <summary>
    /// Retries at a fixed interval.
    /// </summary>
    public class LinearRetryPolicy : RetryPolicyBase
    {
        private readonly TimeSpan retryInterval;

        public LinearRetryPolicy(Func<Exception, bool> transientDetector = null, int maxAttempts = 5, TimeSpan? retryInterval = null)
            : base(transientDetector, maxAttempts)
        {
            this.retryInterval = retryInterval ?? TimeSpan.FromSeconds(1);
        }

        protected override TimeSpan GetInterval(int attempt) => retryInterval;
    }

    /// <summary>
    /// Retries at an interval that doubles after each attempt, up to a maximum.
    /// </summary>
    public class ExponentialRetryPolicy : RetryPolicyBase
    {
        private readonly TimeSpan initialRetryInterval;
        private readonly TimeSpan maxRetryInterval;

        public ExponentialRetryPolicy(Func<Exception, bool> transientDetector = null, int maxAttempts = 5, TimeSpan? initialRetryInterval = null, TimeSpan? maxRetryInterval = null)
            : base(transientDetector, maxAttempts)
        {
            this.initialRetryInterval = initialRetryInterval ?? TimeSpan.FromSeconds(1);
            this.maxRetryInterval     = maxRetryInterval ?? TimeSpan.FromHours(24);
        }

        protected override TimeSpan GetInterval(int attempt)
        {
            var interval = initialRetryInterval.TotalMilliseconds * Math.Pow(2, attempt - 1);

            return TimeSpan.FromMilliseconds(Math.Min(interval, maxRetryInterval.TotalMilliseconds));
        }
    }

    /// <summary>
    /// Tells the exceptions that are worth a retry.
    /// </summary>
    public static class TransientDetector
    {
        /// <summary>
        /// Network failures: a socket error, a request that got no answer, a timeout.
        /// </summary>
        public static bool Network(Exception e)
        {
            switch (e)
            {
                case AggregateException aggregate:
                    return aggregate.InnerException != null && Network(aggregate.InnerException);
                case SocketException _:
                case TimeoutException _:
                    return true;
                case HttpRequestException request:
                    return request.StatusCode == null;
                default:
                    return false;
            }
        }

        /// <summary>
        /// HTTP answers that say to try again later.
        /// </summary>
        public static bool Http(Exception e)
        {
            var status = (e as HttpException)?.StatusCode ?? (e as HttpRequestException)?.StatusCode;

            switch (status)
            {
                case HttpStatusCode.RequestTimeout:
                case HttpStatusCode.TooManyRequests:
                case HttpStatusCode.BadGateway:
                case HttpStatusCode.ServiceUnavailable:
                case HttpStatusCode.GatewayTimeout:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A network failure or a transient HTTP answer.
        /// </summary>
        public static bool NetworkOrHttp(Exception e) => Network(e) || Http(e);
    }
}
