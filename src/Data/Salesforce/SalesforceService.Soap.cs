using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Data.Internal.PartnerService;
using Devart.Data.SQLite;
using Newtonsoft.Json.Linq;

namespace Devart.Data.Salesforce
{
  /// <summary>
  /// The Salesforce session: the partner SOAP calls through SoapClient, the Analytics report REST
  /// calls through HttpClient; the SQL operations over them are dispatched in SalesforceService.cs.
  /// </summary>
  internal sealed partial class SalesforceService : ISalesforceService
  {
    private const string ApiVersion = "64.0";

    private readonly SalesforceConnectionOptions options;
    private readonly string userAgent;
    private SoapClient client;
    private HttpClient http;
    private string instanceUrl;
    private TimeSpan timeout;

    private SessionHeader sessionHeader;
    private readonly CallOptions callOptions;
    private QueryOptions queryOptions;
    private MruHeader mruHeader;
    private EmailHeader emailHeader;
    private AssignmentRuleHeader assignmentRuleHeader;

    private IServiceMetadata metadata;
    private SQLiteServiceCache cache;
    private IMetadataStore metadataStore;

    public SalesforceService(SalesforceConnectionOptions options, string userAgent)
    {
      this.options = options;
      this.userAgent = userAgent;
      timeout = TimeSpan.FromSeconds(options.DefaultCommandTimeout > 0 ? options.DefaultCommandTimeout : SqlShimConnection.DefaultTimeout);
      callOptions = new CallOptions();
      CreateHeaders(options.HeaderOptions);
    }

    /// <summary>
    /// The local SQL engine of the session, made on first use.
    /// </summary>
    public IServiceCache Cache
    {
      get
      {
        if (cache == null)
          cache = new SQLiteServiceCache();
        return cache;
      }
    }

    public IServiceMetadata Metadata
    {
      get { return metadata; }
    }

    public bool UtcDates
    {
      get { return false; }
    }

    public bool PreserveNames
    {
      get { return options.PreserveNames; }
    }

    public bool IgnoreBlankValues
    {
      get { return options.IgnoreBlankValues; }
    }

    /// <summary>
    /// The timeout of later calls, in seconds.
    /// </summary>
    public int SendTimeout
    {
      set
      {
        timeout = TimeSpan.FromSeconds(value);
        if (client != null)
          client.InnerChannel.OperationTimeout = timeout;
      }
    }

    /// <summary>
    /// The headers that the header options ask for; they go on every later call that takes them.
    /// </summary>
    public void CreateHeaders(HeaderOptions headerOptions)
    {
      queryOptions = new QueryOptions { batchSize = headerOptions.BatchSize, batchSizeSpecified = true };
      mruHeader = new MruHeader { updateMru = headerOptions.UpdateMru };
      emailHeader = new EmailHeader
      {
        triggerAutoResponseEmail = headerOptions.TriggerAutoResponseEmail,
        triggerOtherEmail = headerOptions.TriggerOtherEmail,
        triggerUserEmail = headerOptions.TriggerUserEmail
      };
      assignmentRuleHeader = headerOptions.UseAssignmentRules ? new AssignmentRuleHeader { useDefaultRule = true } : null;
    }

    #region Login

    /// <summary>
    /// Builds the metadata and opens the session; with Deferred Login the session is left to the
    /// first call that needs it.
    /// </summary>
    public void Login()
    {
      if (!options.DeferredLogin)
        OpenSession();
      InitMetadata();
    }

    /// <summary>
    /// Opens the session by the authentication type: a SOAP login with user name and password plus
    /// security token, a given session id, or an OAuth token.
    /// </summary>
    private void OpenSession()
    {
      string endpoint;
      string sessionId;
      switch (options.Authentication)
      {
        case AuthenticationType.UserNamePassword:
          LoginResult result;
          using (SoapClient loginClient = CreateClient(options.Server, TimeSpan.FromSeconds(options.ConnectionTimeout)))
            result = Call(loginClient, () => loginClient.login(new loginRequest(null, callOptions, options.UserId, options.Password + options.SecurityToken)).result);
          endpoint = result.serverUrl;
          sessionId = result.sessionId;
          break;
        case AuthenticationType.SessionId:
          endpoint = options.Server;
          if (!string.IsNullOrEmpty(options.OrganizationId))
            endpoint += "/" + options.OrganizationId;
          sessionId = options.SessionId;
          break;
        default:
          JObject token = RequestToken();
          endpoint = (string)token["instance_url"] + "/services/Soap/u/" + ApiVersion;
          sessionId = (string)token["access_token"];
          break;
      }
      sessionHeader = new SessionHeader { sessionId = sessionId };
      client = CreateClient(endpoint, timeout);
      instanceUrl = new Uri(endpoint).GetLeftPart(UriPartial.Authority);
    }

    private void EnsureSession()
    {
      if (client == null)
        OpenSession();
    }

    /// <summary>
    /// Ends a session that this service logged in; a given session id or token stays valid.
    /// </summary>
    public void Logout()
    {
      try
      {
        if (client != null && options.Authentication == AuthenticationType.UserNamePassword)
          Call(client, () => client.logout(new logoutRequest(sessionHeader, callOptions)));
      }
      finally
      {
        if (client != null)
          client.Abort();
        client = null;
        sessionHeader = null;
        metadata = null;
        if (cache != null)
          cache.Dispose();
        cache = null;
        if (http != null)
          http.Dispose();
        http = null;
      }
    }

    /// <summary>
    /// The OAuth token call: {host}/services/oauth2/token with the refresh token or the client
    /// credentials; its answer carries access_token and instance_url.
    /// </summary>
    private JObject RequestToken()
    {
      Dictionary<string, string> form = new Dictionary<string, string>();
      if (options.Authentication == AuthenticationType.AccessRefreshToken)
      {
        form["grant_type"] = "refresh_token";
        form["refresh_token"] = options.RefreshToken;
      }
      else
        form["grant_type"] = "client_credentials";
      form["client_id"] = options.ClientId;
      if (!string.IsNullOrEmpty(options.ClientSecret))
        form["client_secret"] = options.ClientSecret;
      string host = new Uri(options.Server).GetLeftPart(UriPartial.Authority);
      HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, host + "/services/oauth2/token");
      request.Content = new FormUrlEncodedContent(form);
      return Send(request, false);
    }

    private SoapClient CreateClient(string url, TimeSpan callTimeout)
    {
      SoapClient soapClient = SoapClient.Create(url, callTimeout);
      if (!string.IsNullOrEmpty(options.ProxyHost))
      {
        BasicHttpBinding binding = (BasicHttpBinding)soapClient.Endpoint.Binding;
        binding.UseDefaultWebProxy = false;
        binding.ProxyAddress = new Uri("http://" + options.ProxyHost + ":" + options.ProxyPort);
        if (!string.IsNullOrEmpty(options.ProxyUser))
        {
          binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Basic;
          soapClient.ClientCredentials.UserName.UserName = options.ProxyUser;
          soapClient.ClientCredentials.UserName.Password = options.ProxyPassword;
        }
      }
      return soapClient;
    }

    #endregion

    #region SOAP calls

    public DescribeGlobalResult DescribeGlobal()
    {
      return Call(() => client.describeGlobal(new describeGlobalRequest(sessionHeader, callOptions, null)).result);
    }

    public DescribeSObjectResult DescribeSOBject(string apiName)
    {
      return Call(() => client.describeSObject(new describeSObjectRequest(sessionHeader, callOptions, null, null, apiName)).result);
    }

    public QueryResult Query(string soql)
    {
      return Call(() => client.query(new queryRequest(sessionHeader, callOptions, queryOptions, mruHeader, null, soql)).result);
    }

    public QueryResult QueryAll(string soql)
    {
      return Call(() => client.queryAll(new queryAllRequest(sessionHeader, callOptions, queryOptions, soql)).result);
    }

    public QueryResult QueryMore(string locator)
    {
      return Call(() => client.queryMore(new queryMoreRequest(sessionHeader, callOptions, queryOptions, locator)).result);
    }

    /// <summary>
    /// The records of the ids, as one finished query result.
    /// </summary>
    public QueryResult Retrieve(string fieldList, string type, string[] ids)
    {
      sObject[] records = Call(() => client.retrieve(new retrieveRequest(sessionHeader, callOptions, queryOptions, mruHeader, null, fieldList, type, ids)).result);
      records = records == null ? new sObject[0] : records.Where(r => r != null).ToArray();
      return new QueryResult { records = records, size = records.Length, done = true };
    }

    /// <summary>
    /// Creates the records and returns their ids; any failed record fails the call.
    /// </summary>
    public string[] Create(sObject[] records, string assignmentRuleId)
    {
      SaveResult[] results = Create(assignmentRuleId, records);
      CheckErrors(results.Select(r => r.success ? null : r.errors));
      return results.Select(r => r.id).ToArray();
    }

    public string[] Update(sObject[] records, string assignmentRuleId)
    {
      SaveResult[] results = Update(assignmentRuleId, records);
      CheckErrors(results.Select(r => r.success ? null : r.errors));
      return results.Select(r => r.id).ToArray();
    }

    /// <summary>
    /// Deletes the records of the ids and returns how many were deleted; any failure fails the call.
    /// </summary>
    public int Delete(string[] ids)
    {
      DeleteResult[] results = DeleteIds(ids);
      CheckErrors(results.Select(r => r.success ? null : r.errors));
      return results.Length;
    }

    public SaveResult[] Create(string assignmentRuleId, sObject[] records)
    {
      AssignmentRuleHeader ruleHeader = RuleHeader(assignmentRuleId);
      return Call(() => client.create(new createRequest(sessionHeader, callOptions, ruleHeader, mruHeader, null, null, null, null, null, null, null, null, emailHeader, records)).result);
    }

    public SaveResult[] Update(string assignmentRuleId, sObject[] records)
    {
      AssignmentRuleHeader ruleHeader = RuleHeader(assignmentRuleId);
      return Call(() => client.update(new updateRequest(sessionHeader, callOptions, ruleHeader, mruHeader, null, null, null, null, null, null, null, null, emailHeader, records)).result);
    }

    public UpsertResult[] Upsert(string externalIdField, string assignmentRuleId, sObject[] records)
    {
      AssignmentRuleHeader ruleHeader = RuleHeader(assignmentRuleId);
      return Call(() => client.upsert(new upsertRequest(sessionHeader, callOptions, ruleHeader, mruHeader, null, null, null, null, null, null, null, null, emailHeader, externalIdField, records)).result);
    }

    public DeleteResult[] Delete(sObject[] records)
    {
      return DeleteIds(records.Select(r => r.Id).ToArray());
    }

    private DeleteResult[] DeleteIds(string[] ids)
    {
      return Call(() => client.delete(new deleteRequest(sessionHeader, callOptions, null, null, emailHeader, null, null, null, null, null, null, null, ids)).result);
    }

    /// <summary>
    /// The ids of the records of the type updated between the dates; latest tells up to when the
    /// answer is complete.
    /// </summary>
    public string[] GetUpdated(string type, DateTime startDate, DateTime endDate, out DateTime latest)
    {
      GetUpdatedResult result = Call(() => client.getUpdated(new getUpdatedRequest(sessionHeader, callOptions, type, startDate, endDate)).result);
      latest = result.latestDateCovered;
      return result.ids ?? new string[0];
    }

    public string[] GetDeleted(string type, DateTime startDate, DateTime endDate, out DateTime latest)
    {
      GetDeletedResult result = Call(() => client.getDeleted(new getDeletedRequest(sessionHeader, callOptions, type, startDate, endDate)).result);
      latest = result.latestDateCovered;
      return result.deletedRecords == null ? new string[0] : result.deletedRecords.Select(r => r.id).ToArray();
    }

    public UserInfo GetUserInfo()
    {
      GetUserInfoResult result = Call(() => client.getUserInfo(new getUserInfoRequest(sessionHeader, callOptions)).result);
      return new UserInfo
      {
        UserID = result.userId,
        UserName = result.userName,
        UserFullName = result.userFullName,
        UserEmail = result.userEmail,
        OrganizationId = result.organizationId,
        OrganizationName = result.organizationName
      };
    }

    /// <summary>
    /// The rule of the statement when one is given, else the one of the header options.
    /// </summary>
    private AssignmentRuleHeader RuleHeader(string assignmentRuleId)
    {
      if (!string.IsNullOrEmpty(assignmentRuleId))
        return new AssignmentRuleHeader { assignmentRuleId = assignmentRuleId };
      return assignmentRuleHeader;
    }

    /// <summary>
    /// Throws a SalesforceException with every error of the failed records; the first error gives
    /// the message.
    /// </summary>
    private static void CheckErrors(IEnumerable<Error[]> recordErrors)
    {
      SalesforceErrorCollection errors = new SalesforceErrorCollection();
      foreach (Error[] list in recordErrors)
        if (list != null)
          foreach (Error error in list)
            errors.Add(new SalesforceError((int)error.statusCode, error.statusCode.ToString(), error.message, error.fields));
      if (errors.Count > 0)
        throw new SalesforceException(errors[0].Message, errors[0].Code, errors[0].StatusCode, errors);
    }

    private T Call<T>(Func<T> call)
    {
      EnsureSession();
      return Call(client, call);
    }

    /// <summary>
    /// Runs a SOAP call with the User-Agent header; a partner fault becomes a SalesforceException
    /// with its code and message (a bad query locator or a query timeout as its inner exception).
    /// </summary>
    private T Call<T>(SoapClient soapClient, Func<T> call)
    {
      try
      {
        using (new OperationContextScope(soapClient.InnerChannel))
        {
          HttpRequestMessageProperty property = new HttpRequestMessageProperty();
          property.Headers[HttpRequestHeader.UserAgent] = userAgent;
          OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = property;
          return call();
        }
      }
      catch (FaultException ex)
      {
        ApiFault fault = ex.GetType().IsGenericType ? ex.GetType().GetProperty("Detail").GetValue(ex) as ApiFault : null;
        if (fault == null)
          throw new SalesforceException(ex.Message, 0, ex);
        string message = fault.exceptionMessage;
        int code = (int)fault.exceptionCode;
        if (fault.exceptionCode == ExceptionCode.INVALID_QUERY_LOCATOR)
          throw new SalesforceException(message, code, new InvalidQueryLocatorException(message, ex));
        if (fault.exceptionCode == ExceptionCode.QUERY_TIMEOUT)
          throw new SalesforceException(message, code, new QueryTimeoutException(message, ex));
        throw new SalesforceException(message, code, fault.exceptionCode.ToString());
      }
    }

    #endregion

    #region REST

    /// <summary>
    /// The describe of a report: reportMetadata and reportExtendedMetadata.
    /// </summary>
    public JObject DescribeReportMetadata(string reportId)
    {
      return Send(new HttpRequestMessage(HttpMethod.Get, ReportUrl(reportId) + "/describe"), true);
    }

    /// <summary>
    /// Runs a report with its detail rows; body is the reportMetadata that ReportQueryGenerator
    /// makes, or null for the report as saved.
    /// </summary>
    public JObject RunReport(string reportId, string body)
    {
      HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, ReportUrl(reportId) + "?includeDetails=true");
      if (body != null)
        request.Content = new StringContent(body, Encoding.UTF8, "application/json");
      return Send(request, true);
    }

    private string ReportUrl(string reportId)
    {
      EnsureSession();
      return instanceUrl + "/services/data/v" + ApiVersion + "/analytics/reports/" + Uri.EscapeDataString(reportId);
    }

    /// <summary>
    /// Sends a REST request (with the session as Bearer token when authorize is set) and reads the
    /// JSON answer; an error answer becomes a SalesforceException with its errorCode and message.
    /// </summary>
    private JObject Send(HttpRequestMessage request, bool authorize)
    {
      if (http == null)
      {
        HttpClientHandler handler = new HttpClientHandler();
        if (!string.IsNullOrEmpty(options.ProxyHost))
        {
          handler.Proxy = new WebProxy(options.ProxyHost, options.ProxyPort);
          if (!string.IsNullOrEmpty(options.ProxyUser))
            handler.Proxy.Credentials = new NetworkCredential(options.ProxyUser, options.ProxyPassword);
        }
        // Each request gets the current timeout through its cancellation token.
        http = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
      }
      if (authorize)
      {
        EnsureSession();
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", sessionHeader.sessionId);
      }
      request.Headers.TryAddWithoutValidation("User-Agent", userAgent);
      using (System.Threading.CancellationTokenSource cancel = new System.Threading.CancellationTokenSource(timeout))
      using (HttpResponseMessage response = http.SendAsync(request, cancel.Token).GetAwaiter().GetResult())
      {
        string text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        if (response.IsSuccessStatusCode)
          return JObject.Parse(text);
        string code = response.StatusCode.ToString();
        string message = text;
        try
        {
          JToken error = JToken.Parse(text);
          if (error is JArray && ((JArray)error).Count > 0)
            error = error[0];
          code = (string)error["errorCode"] ?? (string)error["error"] ?? code;
          message = (string)error["message"] ?? (string)error["error_description"] ?? message;
        }
        catch (Newtonsoft.Json.JsonException)
        {
          // Not JSON: the text is the message.
        }
        throw new SalesforceException(message, (int)response.StatusCode, code);
      }
    }

    #endregion

    #region Metadata store

    public bool IsMetadataStoreSupported
    {
      get { return true; }
    }

    /// <summary>
    /// Keeps the metadata in the store (null: in memory only) from now on.
    /// </summary>
    public void SetMetadataStore(IMetadataStore store)
    {
      metadataStore = store;
      if (metadata != null)
        InitMetadata();
    }

    /// <summary>
    /// Drops the metadata read so far; it is read again from the service on next use.
    /// </summary>
    public void RefreshMetadata()
    {
      IMetadataStore store = metadataStore;
      metadataStore = null;
      try
      {
        if (metadata != null)
          InitMetadata();
      }
      finally
      {
        metadataStore = store;
      }
    }

    private void InitMetadata()
    {
      metadata = new SalesforceMetadata(this, metadataStore, options.SystemObjects);
    }

    #endregion
  }
}
