using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace Devart.Data.Internal.PartnerService
{
    /// <summary>
    /// The partner SOAP operations that the engine calls. Every request goes with SOAPAction "";
    /// a fault's detail element is read into the fault type of the same name.
    /// </summary>
    [ServiceContract(Namespace = "urn:partner.soap.sforce.com", ConfigurationName = "Devart.Data.Internal.PartnerService.Soap")]
    [XmlSerializerFormat(SupportFaults = true)]
    public interface Soap
    {
        /// <summary>
        /// Action "" matches the empty SOAPAction, and ReplyAction "*" takes a reply with any
        /// action. A fault's Name and Namespace must equal its detail element's. A fault not listed
        /// for an operation reaches the caller as a plain FaultException, not
        /// FaultException&lt;T&gt;.
        /// </summary>
        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(LoginFault), Action = "", Name = "LoginFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidIdFault), Action = "", Name = "InvalidIdFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        loginResponse login(loginRequest request);

        /// <summary>
        /// Only these two faults come back typed here; an InvalidIdFault or any other detail
        /// arrives as a plain FaultException.
        /// </summary>
        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(InvalidSObjectFault), Action = "", Name = "InvalidSObjectFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        describeSObjectResponse describeSObject(describeSObjectRequest request);

        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        describeGlobalResponse describeGlobal(describeGlobalRequest request);

        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(InvalidSObjectFault), Action = "", Name = "InvalidSObjectFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidIdFault), Action = "", Name = "InvalidIdFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidFieldFault), Action = "", Name = "InvalidFieldFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        createResponse create(createRequest request);

        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(InvalidSObjectFault), Action = "", Name = "InvalidSObjectFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidIdFault), Action = "", Name = "InvalidIdFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidFieldFault), Action = "", Name = "InvalidFieldFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        updateResponse update(updateRequest request);

        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(InvalidSObjectFault), Action = "", Name = "InvalidSObjectFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidIdFault), Action = "", Name = "InvalidIdFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidFieldFault), Action = "", Name = "InvalidFieldFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        upsertResponse upsert(upsertRequest request);

        /// <summary>
        /// delete lists only UnexpectedErrorFault, so any other fault detail from it arrives
        /// untyped.
        /// </summary>
        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        deleteResponse delete(deleteRequest request);

        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(InvalidSObjectFault), Action = "", Name = "InvalidSObjectFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(MalformedQueryFault), Action = "", Name = "MalformedQueryFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidIdFault), Action = "", Name = "InvalidIdFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidFieldFault), Action = "", Name = "InvalidFieldFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        retrieveResponse retrieve(retrieveRequest request);

        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(InvalidSObjectFault), Action = "", Name = "InvalidSObjectFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(MalformedQueryFault), Action = "", Name = "MalformedQueryFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidIdFault), Action = "", Name = "InvalidIdFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidFieldFault), Action = "", Name = "InvalidFieldFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidQueryLocatorFault), Action = "", Name = "InvalidQueryLocatorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        queryResponse query(queryRequest request);

        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(InvalidSObjectFault), Action = "", Name = "InvalidSObjectFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(MalformedQueryFault), Action = "", Name = "MalformedQueryFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidIdFault), Action = "", Name = "InvalidIdFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidFieldFault), Action = "", Name = "InvalidFieldFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidQueryLocatorFault), Action = "", Name = "InvalidQueryLocatorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        queryAllResponse queryAll(queryAllRequest request);

        /// <summary>
        /// Neither InvalidSObjectFault nor MalformedQueryFault is listed here, so from queryMore
        /// those arrive untyped.
        /// </summary>
        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(InvalidQueryLocatorFault), Action = "", Name = "InvalidQueryLocatorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(InvalidFieldFault), Action = "", Name = "InvalidFieldFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        queryMoreResponse queryMore(queryMoreRequest request);

        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(InvalidSObjectFault), Action = "", Name = "InvalidSObjectFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        getUpdatedResponse getUpdated(getUpdatedRequest request);

        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(InvalidSObjectFault), Action = "", Name = "InvalidSObjectFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        getDeletedResponse getDeleted(getDeletedRequest request);

        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        getUserInfoResponse getUserInfo(getUserInfoRequest request);

        [OperationContract(Action = "", ReplyAction = "*")]
        [FaultContract(typeof(UnexpectedErrorFault), Action = "", Name = "UnexpectedErrorFault", Namespace = "urn:fault.partner.soap.sforce.com")]
        logoutResponse logout(logoutRequest request);
    }

    /// <summary>
    /// The client over BasicHttpBinding. Its endpoint is fixed when it is made: one client for the
    /// login URL, then one for the serverUrl that login returns.
    /// </summary>
    public partial class SoapClient : ClientBase<Soap>, Soap
    {
        /// <summary>
        /// The binding and address are taken as given. Create is the path that fits the binding to
        /// the URL's scheme.
        /// </summary>
        public SoapClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// A client for the url: plain http for http://, transport security for https://. The timeout
        /// is the send and receive timeout of every call.
        /// </summary>
        public static SoapClient Create(string url, TimeSpan timeout)
        {
            // A null url throws here. Any scheme but https, in any case, gets no security. The
            // mode has to fit the scheme: BasicHttpBinding rejects an https address under None and
            // an http one under Transport.
            BasicHttpSecurityMode mode = url.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
            BasicHttpBinding binding = new BasicHttpBinding(mode);
            // Both are raised together because in buffered transfer MaxBufferSize must equal
            // MaxReceivedMessageSize. The 65536-byte default would reject a large query batch or
            // describe reply.
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            // Max lifts the depth, string, array and name-table limits. The default 8192-character
            // string content cap would fail on long field values.
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            // On a client, SendTimeout bounds the whole call, request and reply; when it runs out
            // the call throws TimeoutException.
            binding.SendTimeout = timeout;
            binding.ReceiveTimeout = timeout;
            // A url that is not a valid absolute URI throws UriFormatException here.
            return new SoapClient(binding, new EndpointAddress(url));
        }

        /// <summary>
        /// Each wrapper forwards to Channel, which opens the client on first use. Listed faults
        /// surface as FaultException&lt;T&gt;, and transport failures as CommunicationException.
        /// </summary>
        public loginResponse login(loginRequest request)
        {
            return Channel.login(request);
        }

        public describeSObjectResponse describeSObject(describeSObjectRequest request)
        {
            return Channel.describeSObject(request);
        }

        public describeGlobalResponse describeGlobal(describeGlobalRequest request)
        {
            return Channel.describeGlobal(request);
        }

        public createResponse create(createRequest request)
        {
            return Channel.create(request);
        }

        public updateResponse update(updateRequest request)
        {
            return Channel.update(request);
        }

        public upsertResponse upsert(upsertRequest request)
        {
            return Channel.upsert(request);
        }

        public deleteResponse delete(deleteRequest request)
        {
            return Channel.delete(request);
        }

        public retrieveResponse retrieve(retrieveRequest request)
        {
            return Channel.retrieve(request);
        }

        public queryResponse query(queryRequest request)
        {
            return Channel.query(request);
        }

        public queryAllResponse queryAll(queryAllRequest request)
        {
            return Channel.queryAll(request);
        }

        public queryMoreResponse queryMore(queryMoreRequest request)
        {
            return Channel.queryMore(request);
        }

        public getUpdatedResponse getUpdated(getUpdatedRequest request)
        {
            return Channel.getUpdated(request);
        }

        public getDeletedResponse getDeleted(getDeletedRequest request)
        {
            return Channel.getDeleted(request);
        }

        public getUserInfoResponse getUserInfo(getUserInfoRequest request)
        {
            return Channel.getUserInfo(request);
        }

        /// <summary>
        /// This only forwards the call. The client itself stays open until it is closed or aborted.
        /// </summary>
        public logoutResponse logout(logoutRequest request)
        {
            return Channel.logout(request);
        }
    }
}
