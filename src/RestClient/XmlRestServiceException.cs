/*
 * Sealed REST service exception that adds an XML error document to the message, inner exception
 * and status code kept by its base.
 */
using System;
using System.Net;
using System.Xml.Linq;

namespace Devart.RestClient
{
  internal sealed class XmlRestServiceException : RestServiceException
  {
    public XmlRestServiceException(string message) : 
      base(message)
    {
    }

    public XmlRestServiceException(string message, Exception inner) : 
      base(message, inner)
    {
    }

    public XmlRestServiceException(string message, Exception inner, HttpStatusCode statusCode, XDocument error) : 
      base(message, inner, statusCode)
    {
      Error = error;
    }

    /// <summary>
    /// Remains null unless the four-argument constructor or this setter supplies it.
    /// </summary>
    public XDocument Error { get; set; }
  }
}
