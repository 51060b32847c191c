/*
 * Abstract base exception for REST service failures, which can also carry an HTTP status code.
 */
using System;
using System.Net;

namespace Devart.RestClient
{
  internal abstract class RestServiceException : Exception
  {
    internal RestServiceException(string message) : base(message)
    {
    }

    internal RestServiceException(string message, Exception inner) : base(message, inner)
    {
    }

    internal RestServiceException(string message, Exception inner, HttpStatusCode statusCode) : base(message, inner)
    {
      StatusCode = statusCode;
    }

    /// <summary>
    /// Only the three-argument constructor sets this, so otherwise it stays zero unless assigned
    /// later.
    /// </summary>
    public HttpStatusCode StatusCode { get; set; }
  }
}
