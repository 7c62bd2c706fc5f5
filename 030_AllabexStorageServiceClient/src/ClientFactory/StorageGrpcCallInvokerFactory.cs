/*
 * Caches one gRPC-Web call invoker for each pair of host and credentials, so callers that ask for
 * the same pair share a channel. On a cache miss it opens a DI scope and takes an HTTP handler
 * from the handler factory under the host's name. That handler is wrapped for gRPC-Web, and a
 * channel is built at the host with any path part cut off. When credentials are given, an
 * interceptor adds them as an Authorization entry to each call. Entries are added but never
 * removed in this class.
 */
using System.Collections.Concurrent;
using System.Net.Http;
using System.Text;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Grpc.Net.Client;
using Grpc.Net.Client.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using System.Net.Http;
namespace Allabex.StorageService.Client.ClientFactory
{
    public class StorageGrpcCallInvokerFactory 
    {
        private readonly IServiceScopeFactory m_scopeFactory;
        private readonly ILoggerFactory m_loggerFactory;
        private readonly IHttpMessageHandlerFactory m_messageHandlerFactory;
        private readonly ConcurrentDictionary<EntryKey, CallInvoker> m_activeChannels;
        /// <summary>
        /// Holds the private CreateInvoker overload as a delegate, so GetOrAdd gets the same
        /// delegate on every call.
        /// </summary>
        private readonly Func<EntryKey, CallInvoker> m_invokerFactory;
        private readonly object m_createLock = new object();

        private const string AUTHORIZATION_HEADER = "Authorization";

        public StorageGrpcCallInvokerFactory(IServiceScopeFactory scopeFactory, ILoggerFactory loggerFactory, IHttpMessageHandlerFactory messageHandlerFactory)
        {
            m_scopeFactory = scopeFactory;
            m_loggerFactory = loggerFactory;
            m_messageHandlerFactory = messageHandlerFactory;
            m_activeChannels = new ConcurrentDictionary<EntryKey, CallInvoker>();
            m_invokerFactory = CreateInvoker;
        }

        public CallInvoker CreateInvoker(string host, string credentials)
        {
            // New invokers are created under a lock so the factory runs only once for each key,
            // and one invoker is stored and returned to all callers.
            var key = new EntryKey(host, credentials);
            // Lock-free fast path for keys that are already cached.
            if (m_activeChannels.TryGetValue(key, out var existing))
            {
                return existing;
            }
            lock (m_createLock)
            {
                return m_activeChannels.GetOrAdd(key, m_invokerFactory);
            }
        }

        private CallInvoker CreateInvoker(EntryKey key)
        {
            var (host, credentials) = key;
            // On success the scope stays open, because the channel options keep its service
            // provider.
            var scope = m_scopeFactory.CreateScope();
            var serviceProvider = scope.ServiceProvider;
            try
            {
                // The host string is used as the handler's name, so named handler setups must be
                // registered under the exact host string.
                var baseHandle = m_messageHandlerFactory.CreateHandler(host);
                if (baseHandle == null)
                {
                    throw new ArgumentNullException("httpHandler");
                }
                var uri = new Uri(host);
                // A root path "/" gives an empty postfix, while a host whose path is "/api" gives
                // "/api", which is handed to SubdirectoryHandler.
                var hostPostfix = uri.LocalPath == "/" ? string.Empty : uri.LocalPath;

                var grpcWebHandler = new GrpcWebHandler(new SubdirectoryHandler(baseHandle, hostPostfix));
                var options = new GrpcChannelOptions()
                {
                    HttpHandler = grpcWebHandler,
                    LoggerFactory = m_loggerFactory,
                    ServiceProvider = serviceProvider
                };                

                // Cuts the postfix off the end, so a host ending in "/api" loses its last 4
                // characters and the channel address keeps only scheme, authority and any leading
                // text.
                host = string.IsNullOrEmpty(hostPostfix) ? host : host.Substring(0, host.Length - hostPostfix.Length);
                var result = GrpcChannel.ForAddress(host, options).CreateCallInvoker();

                if (string.IsNullOrEmpty(credentials) == false)
                {
                    // Each outgoing call gets the credentials string unchanged as its
                    // Authorization metadata value.
                    result = result.Intercept(metadata =>
                    {
                        metadata.Add(new Metadata.Entry(AUTHORIZATION_HEADER, credentials));
                        return metadata;
                    });
                }

                return result;
            }
            catch
            {
                // Disposes the scope only when building fails, then rethrows the original
                // exception.
                scope.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Value key for the cache, using ordinal string equality where either string may be null.
        /// </summary>
        private readonly struct EntryKey : IEquatable<EntryKey>
        {
            public EntryKey(string host, string credentials)
            {
                Host = host;
                Credentials = credentials;
            }

            public string Host { get; }
            public string Credentials { get; }

            /// <summary>
            /// Produces text shaped like "EntryKey { Host = h, Credentials = c }".
            /// </summary>
            public override string ToString()
            {
                var builder = new StringBuilder();
                builder.Append("EntryKey");
                builder.Append(" { ");
                if (PrintMembers(builder))
                {
                    builder.Append(' ');
                }
                builder.Append('}');
                return builder.ToString();
            }

            private bool PrintMembers(StringBuilder builder)
            {
                builder.Append("Host = ");
                builder.Append((object)Host);
                builder.Append(", Credentials = ");
                builder.Append((object)Credentials);
                return true;
            }

            public static bool operator !=(EntryKey left, EntryKey right)
            {
                return !(left == right);
            }

            public static bool operator ==(EntryKey left, EntryKey right)
            {
                return left.Equals(right);
            }

            public override int GetHashCode()
            {
                // Multiplies the host hash by a fixed constant before adding the credentials hash,
                // so swapping the two strings usually changes the result; a null string hashes to
                // 0.
                return EqualityComparer<string>.Default.GetHashCode(Host) * -1521134295
                    + EqualityComparer<string>.Default.GetHashCode(Credentials);
            }

            public override bool Equals(object obj)
            {
                return obj is EntryKey other && Equals(other);
            }

            public bool Equals(EntryKey other)
            {
                return EqualityComparer<string>.Default.Equals(Host, other.Host)
                    && EqualityComparer<string>.Default.Equals(Credentials, other.Credentials);
            }

            /// <summary>
            /// Lets the key be split with tuple syntax, as CreateInvoker does.
            /// </summary>
            public void Deconstruct(out string host, out string credentials)
            {
                host = Host;
                credentials = Credentials;
            }
        }
    }
}
