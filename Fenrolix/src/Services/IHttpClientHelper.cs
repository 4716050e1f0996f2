/*
 * Exposes an HttpMessageHandler, the type an HttpClient can be constructed over.
 */
using System.Net.Http;

namespace Fenrolix.Services
{
    public interface IHttpClientHelper
    {
        HttpMessageHandler MessageHandler { get; }
    }
}
