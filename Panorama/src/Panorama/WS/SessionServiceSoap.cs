/*
 * Declares the client contract of a SOAP session lookup service and the types its answers are read
 * into. Each operation has a synchronous method and a Begin/End pair in the IAsyncResult pattern;
 * WCF treats a pair marked AsyncPattern=true as the same operation as the synchronous method of
 * the matching name. Lookups answer a session, or its GlanceSession subclass when looked up by
 * user name, and GuestConnected answers a bool. The CompletedEventArgs classes carry results of
 * event-based calls, read from results[0] through ResultCompletedEventArgs<T>.Result.
 */
namespace Panorama.WS {
            using System;


            /// <summary>
            /// The session lookup web service (SOAP 1.1), as SessionServiceSoapClient calls it.
            /// </summary>
            [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/")]
            [System.ServiceModel.XmlSerializerFormatAttribute()]
            public interface SessionServiceSoap {

                /// <summary>
                /// The synchronous form blocks the caller until the service answers or the call
                /// faults.
                /// </summary>
                [System.ServiceModel.OperationContractAttribute()]
                session LookupSessionById(string data);

                /// <summary>
                /// Begin starts the same operation and returns at once; callback runs on
                /// completion, and asyncState comes back as the IAsyncResult's AsyncState.
                /// </summary>
                [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
                System.IAsyncResult BeginLookupSessionById(string data, System.AsyncCallback callback, object asyncState);

                /// <summary>
                /// End takes the IAsyncResult from the matching Begin, waits if the call is still
                /// running, and throws the call's fault.
                /// </summary>
                session EndLookupSessionById(System.IAsyncResult result);

                /// <summary>
                /// Here ssnkey comes before loginkey; LookupPartnerSession2 takes them the other
                /// way round, so each call must follow its own signature.
                /// </summary>
                [System.ServiceModel.OperationContractAttribute()]
                session LookupPartnerCobrowseSession(uint partnerid, string partneruserid, string ssnkey, string loginkey);

                [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
                System.IAsyncResult BeginLookupPartnerCobrowseSession(uint partnerid, string partneruserid, string ssnkey, string loginkey, System.AsyncCallback callback, object asyncState);

                session EndLookupPartnerCobrowseSession(System.IAsyncResult result);

                /// <summary>
                /// loginkey precedes ssnkey in this operation.
                /// </summary>
                [System.ServiceModel.OperationContractAttribute()]
                session LookupPartnerSession2(uint partnerid, string partneruserid, string loginkey, string ssnkey);

                [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
                System.IAsyncResult BeginLookupPartnerSession2(uint partnerid, string partneruserid, string loginkey, string ssnkey, System.AsyncCallback callback, object asyncState);

                session EndLookupPartnerSession2(System.IAsyncResult result);

                /// <summary>
                /// Same order as LookupPartnerSession2, with the last argument named
                /// ssnkeyorprefix.
                /// </summary>
                [System.ServiceModel.OperationContractAttribute()]
                session LookupPartnerSession(uint partnerid, string partneruserid, string loginkey, string ssnkeyorprefix);

                [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
                System.IAsyncResult BeginLookupPartnerSession(uint partnerid, string partneruserid, string loginkey, string ssnkeyorprefix, System.AsyncCallback callback, object asyncState);

                session EndLookupPartnerSession(System.IAsyncResult result);

                /// <summary>
                /// Keyed by gssnid and a numeric groupid rather than partner identifiers.
                /// </summary>
                [System.ServiceModel.OperationContractAttribute()]
                session LookupVisitorSession(string gssnid, int groupid, string ssnkey);

                [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
                System.IAsyncResult BeginLookupVisitorSession(string gssnid, int groupid, string ssnkey, System.AsyncCallback callback, object asyncState);

                session EndLookupVisitorSession(System.IAsyncResult result);

                [System.ServiceModel.OperationContractAttribute()]
                session LookupSession(string data);

                [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
                System.IAsyncResult BeginLookupSession(string data, System.AsyncCallback callback, object asyncState);

                session EndLookupSession(System.IAsyncResult result);

                /// <summary>
                /// The only lookup typed as GlanceSession, so its answer also carries username.
                /// </summary>
                [System.ServiceModel.OperationContractAttribute()]
                GlanceSession LookupSessionByUsername(string calltype, string username, string ssnkey);

                [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
                System.IAsyncResult BeginLookupSessionByUsername(string calltype, string username, string ssnkey, System.AsyncCallback callback, object asyncState);

                GlanceSession EndLookupSessionByUsername(System.IAsyncResult result);

                /// <summary>
                /// Answers a bool rather than a session; its completed event args use
                /// ResultCompletedEventArgs&lt;bool&gt;.
                /// </summary>
                [System.ServiceModel.OperationContractAttribute()]
                bool GuestConnected(string calltype, string sessionId, int guestId);

                [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
                System.IAsyncResult BeginGuestConnected(string calltype, string sessionId, int guestId, System.AsyncCallback callback, object asyncState);

                bool EndGuestConnected(System.IAsyncResult result);
            }

            /// <summary>
            /// A session as a lookup answers it.
            /// </summary>
            [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
            public partial class session {

                /// <summary>
                /// XmlSerializer fills these public fields by name in the tempuri.org namespace; a
                /// field the answer lacks stays null.
                /// </summary>
                public string ssnkey;

                public string status;

                public string joinurl;
            }

            /// <summary>
            /// A session looked up by its user, with that user's name.
            /// </summary>
            [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
            public partial class GlanceSession : session {

                /// <summary>
                /// Since GlanceSession derives from session, such an answer also has ssnkey, status
                /// and joinurl.
                /// </summary>
                public string username;
            }

            /// <summary>
            /// The answer of an ...Async call, handed to its ...Completed event.
            /// </summary>
            public class ResultCompletedEventArgs<T> : System.ComponentModel.AsyncCompletedEventArgs {

                /// <summary>
                /// Holds the operation's returned values; Result reads only the first.
                /// </summary>
                private readonly object[] results;

                /// <summary>
                /// exception, cancelled and userState go to AsyncCompletedEventArgs, which exposes
                /// them as Error, Cancelled and UserState.
                /// </summary>
                public ResultCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                        base(exception, cancelled, userState) {
                    this.results = results;
                }

                /// <summary>
                /// Throws the call's error, if it failed.
                /// </summary>
                public T Result {
                    get {
                        // Throws InvalidOperationException if the call was cancelled, or
                        // TargetInvocationException wrapping Error if it failed, before results is
                        // touched.
                        base.RaiseExceptionIfNecessary();
                        // The cast unboxes or converts results[0], so a boxed bool from
                        // GuestConnected comes back as bool; a null or empty results array makes
                        // this throw.
                        return ((T)(this.results[0]));
                    }
                }
            }

            /// <summary>
            /// Each subclass below only fixes T and passes its four arguments straight to the base;
            /// the session lookups all use session as T.
            /// </summary>
            public class LookupSessionByIdCompletedEventArgs : ResultCompletedEventArgs<session> {

                public LookupSessionByIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                        base(results, exception, cancelled, userState) {
                }
            }

            public class LookupPartnerCobrowseSessionCompletedEventArgs : ResultCompletedEventArgs<session> {

                public LookupPartnerCobrowseSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                        base(results, exception, cancelled, userState) {
                }
            }

            public class LookupPartnerSession2CompletedEventArgs : ResultCompletedEventArgs<session> {

                public LookupPartnerSession2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                        base(results, exception, cancelled, userState) {
                }
            }

            public class LookupPartnerSessionCompletedEventArgs : ResultCompletedEventArgs<session> {

                public LookupPartnerSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                        base(results, exception, cancelled, userState) {
                }
            }

            public class LookupVisitorSessionCompletedEventArgs : ResultCompletedEventArgs<session> {

                public LookupVisitorSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                        base(results, exception, cancelled, userState) {
                }
            }

            public class LookupSessionCompletedEventArgs : ResultCompletedEventArgs<session> {

                public LookupSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                        base(results, exception, cancelled, userState) {
                }
            }

            /// <summary>
            /// Uses GlanceSession as T, matching LookupSessionByUsername's return type.
            /// </summary>
            public class LookupSessionByUsernameCompletedEventArgs : ResultCompletedEventArgs<GlanceSession> {

                public LookupSessionByUsernameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                        base(results, exception, cancelled, userState) {
                }
            }

            /// <summary>
            /// Uses bool as T, so Result unboxes GuestConnected's answer.
            /// </summary>
            public class GuestConnectedCompletedEventArgs : ResultCompletedEventArgs<bool> {

                public GuestConnectedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                        base(results, exception, cancelled, userState) {
                }
            }
        }
