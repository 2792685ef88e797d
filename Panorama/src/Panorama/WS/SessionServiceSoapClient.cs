namespace Panorama.WS {
            using System;
            
            
            /// <remarks/>
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            public class SessionServiceSoapClient : System.ServiceModel.ClientBase<SessionServiceSoap>, SessionServiceSoap {
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate onBeginLookupSessionByIdDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate onEndLookupSessionByIdDelegate;
                
                private System.Threading.SendOrPostCallback onLookupSessionByIdCompletedDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate onBeginLookupPartnerCobrowseSessionDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate onEndLookupPartnerCobrowseSessionDelegate;
                
                private System.Threading.SendOrPostCallback onLookupPartnerCobrowseSessionCompletedDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate onBeginLookupPartnerSession2Delegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate onEndLookupPartnerSession2Delegate;
                
                private System.Threading.SendOrPostCallback onLookupPartnerSession2CompletedDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate onBeginLookupPartnerSessionDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate onEndLookupPartnerSessionDelegate;
                
                private System.Threading.SendOrPostCallback onLookupPartnerSessionCompletedDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate onBeginLookupVisitorSessionDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate onEndLookupVisitorSessionDelegate;
                
                private System.Threading.SendOrPostCallback onLookupVisitorSessionCompletedDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate onBeginLookupSessionDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate onEndLookupSessionDelegate;
                
                private System.Threading.SendOrPostCallback onLookupSessionCompletedDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate onBeginLookupSessionByUsernameDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate onEndLookupSessionByUsernameDelegate;
                
                private System.Threading.SendOrPostCallback onLookupSessionByUsernameCompletedDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate onBeginGuestConnectedDelegate;
                
                private System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate onEndGuestConnectedDelegate;
                
                private System.Threading.SendOrPostCallback onGuestConnectedCompletedDelegate;
                
                /// <remarks/>
                public SessionServiceSoapClient() {
                }
                
                /// <remarks/>
                public SessionServiceSoapClient(string endpointConfigurationName) : 
                        base(endpointConfigurationName) {
                }
                
                /// <remarks/>
                public SessionServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                        base(endpointConfigurationName, remoteAddress) {
                }
                
                /// <remarks/>
                public SessionServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                        base(endpointConfigurationName, remoteAddress) {
                }
                
                /// <remarks/>
                public SessionServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                        base(binding, remoteAddress) {
                }
                
                /// <remarks/>
                public event System.EventHandler<LookupSessionByIdCompletedEventArgs> LookupSessionByIdCompleted;
                
                /// <remarks/>
                public event System.EventHandler<LookupPartnerCobrowseSessionCompletedEventArgs> LookupPartnerCobrowseSessionCompleted;
                
                /// <remarks/>
                public event System.EventHandler<LookupPartnerSession2CompletedEventArgs> LookupPartnerSession2Completed;
                
                /// <remarks/>
                public event System.EventHandler<LookupPartnerSessionCompletedEventArgs> LookupPartnerSessionCompleted;
                
                /// <remarks/>
                public event System.EventHandler<LookupVisitorSessionCompletedEventArgs> LookupVisitorSessionCompleted;
                
                /// <remarks/>
                public event System.EventHandler<LookupSessionCompletedEventArgs> LookupSessionCompleted;
                
                /// <remarks/>
                public event System.EventHandler<LookupSessionByUsernameCompletedEventArgs> LookupSessionByUsernameCompleted;
                
                /// <remarks/>
                public event System.EventHandler<GuestConnectedCompletedEventArgs> GuestConnectedCompleted;
                
                /// <remarks/>
                public session LookupSessionById(string data) {
                    return base.Channel.LookupSessionById(data);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public System.IAsyncResult BeginLookupSessionById(string data, System.AsyncCallback callback, object asyncState) {
                    return base.Channel.BeginLookupSessionById(data, callback, asyncState);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public session EndLookupSessionById(System.IAsyncResult result) {
                    return base.Channel.EndLookupSessionById(result);
                }

                private System.IAsyncResult OnBeginLookupSessionById(object[] inValues, System.AsyncCallback callback, object asyncState)
                {
                    string data = ((string)(inValues[0]));
                    return this.BeginLookupSessionById(data, callback, asyncState);
                }
                
                private object[] OnEndLookupSessionById(System.IAsyncResult result) {
                    session retVal = this.EndLookupSessionById(result);
                    return new object[] {
                            retVal};
                }
                
                private void OnLookupSessionByIdCompleted(object state) {
                    if ((this.LookupSessionByIdCompleted != null)) {
                        System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                        this.LookupSessionByIdCompleted(this, new LookupSessionByIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
                }
                
                /// <remarks/>
                public void LookupSessionByIdAsync(string data) {
                    this.LookupSessionByIdAsync(data, null);
                }
                
                /// <remarks/>
                public void LookupSessionByIdAsync(string data, object userState) {
                    if ((this.onBeginLookupSessionByIdDelegate == null)) {
                        this.onBeginLookupSessionByIdDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate(this.OnBeginLookupSessionById);
                    }
                    if ((this.onEndLookupSessionByIdDelegate == null)) {
                        this.onEndLookupSessionByIdDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate(this.OnEndLookupSessionById);
                    }
                    if ((this.onLookupSessionByIdCompletedDelegate == null)) {
                        this.onLookupSessionByIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLookupSessionByIdCompleted);
                    }
                    base.InvokeAsync(this.onBeginLookupSessionByIdDelegate, new object[] {
                                data}, this.onEndLookupSessionByIdDelegate, this.onLookupSessionByIdCompletedDelegate, userState);
                }
                
                /// <remarks/>
                public session LookupPartnerCobrowseSession(uint partnerid, string partneruserid, string ssnkey, string loginkey) {
                    return base.Channel.LookupPartnerCobrowseSession(partnerid, partneruserid, ssnkey, loginkey);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public System.IAsyncResult BeginLookupPartnerCobrowseSession(uint partnerid, string partneruserid, string ssnkey, string loginkey, System.AsyncCallback callback, object asyncState) {
                    return base.Channel.BeginLookupPartnerCobrowseSession(partnerid, partneruserid, ssnkey, loginkey, callback, asyncState);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public session EndLookupPartnerCobrowseSession(System.IAsyncResult result) {
                    return base.Channel.EndLookupPartnerCobrowseSession(result);
                }

                private System.IAsyncResult OnBeginLookupPartnerCobrowseSession(object[] inValues, System.AsyncCallback callback, object asyncState)
                {
                    uint partnerid = ((uint)(inValues[0]));
                    string partneruserid = ((string)(inValues[1]));
                    string ssnkey = ((string)(inValues[2]));
                    string loginkey = ((string)(inValues[3]));
                    return this.BeginLookupPartnerCobrowseSession(partnerid, partneruserid, ssnkey, loginkey, callback, asyncState);
                }

                private object[] OnEndLookupPartnerCobrowseSession(System.IAsyncResult result) {
                    session retVal = this.EndLookupPartnerCobrowseSession(result);
                    return new object[] {
                            retVal};
                }
                
                private void OnLookupPartnerCobrowseSessionCompleted(object state) {
                    if ((this.LookupPartnerCobrowseSessionCompleted != null)) {
                        System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                        this.LookupPartnerCobrowseSessionCompleted(this, new LookupPartnerCobrowseSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
                }
                
                /// <remarks/>
                public void LookupPartnerCobrowseSessionAsync(uint partnerid, string partneruserid, string ssnkey, string loginkey) {
                    this.LookupPartnerCobrowseSessionAsync(partnerid, partneruserid, ssnkey, loginkey, null);
                }
                
                /// <remarks/>
                public void LookupPartnerCobrowseSessionAsync(uint partnerid, string partneruserid, string ssnkey, string loginkey, object userState) {
                    if ((this.onBeginLookupPartnerCobrowseSessionDelegate == null)) {
                        this.onBeginLookupPartnerCobrowseSessionDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate(this.OnBeginLookupPartnerCobrowseSession);
                    }
                    if ((this.onEndLookupPartnerCobrowseSessionDelegate == null)) {
                        this.onEndLookupPartnerCobrowseSessionDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate(this.OnEndLookupPartnerCobrowseSession);
                    }
                    if ((this.onLookupPartnerCobrowseSessionCompletedDelegate == null)) {
                        this.onLookupPartnerCobrowseSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLookupPartnerCobrowseSessionCompleted);
                    }
                    base.InvokeAsync(this.onBeginLookupPartnerCobrowseSessionDelegate, new object[] {
                                partnerid,
                                partneruserid,
                                ssnkey,
                                loginkey}, this.onEndLookupPartnerCobrowseSessionDelegate, this.onLookupPartnerCobrowseSessionCompletedDelegate, userState);
                }
                
                /// <remarks/>
                public session LookupPartnerSession2(uint partnerid, string partneruserid, string loginkey, string ssnkey) {
                    return base.Channel.LookupPartnerSession2(partnerid, partneruserid, loginkey, ssnkey);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public System.IAsyncResult BeginLookupPartnerSession2(uint partnerid, string partneruserid, string loginkey, string ssnkey, System.AsyncCallback callback, object asyncState) {
                    return base.Channel.BeginLookupPartnerSession2(partnerid, partneruserid, loginkey, ssnkey, callback, asyncState);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public session EndLookupPartnerSession2(System.IAsyncResult result) {
                    return base.Channel.EndLookupPartnerSession2(result);
                }

                private System.IAsyncResult OnBeginLookupPartnerSession2(object[] inValues, System.AsyncCallback callback, object asyncState)
                {
                    uint partnerid = ((uint)(inValues[0]));
                    string partneruserid = ((string)(inValues[1]));
                    string loginkey = ((string)(inValues[2]));
                    string ssnkey = ((string)(inValues[3]));
                    return this.BeginLookupPartnerSession2(partnerid, partneruserid, loginkey, ssnkey, callback, asyncState);
                }
                
                private object[] OnEndLookupPartnerSession2(System.IAsyncResult result) {
                    session retVal = this.EndLookupPartnerSession2(result);
                    return new object[] {
                            retVal};
                }
                
                private void OnLookupPartnerSession2Completed(object state) {
                    if ((this.LookupPartnerSession2Completed != null)) {
                        System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                        this.LookupPartnerSession2Completed(this, new LookupPartnerSession2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
                }
                
                /// <remarks/>
                public void LookupPartnerSession2Async(uint partnerid, string partneruserid, string loginkey, string ssnkey) {
                    this.LookupPartnerSession2Async(partnerid, partneruserid, loginkey, ssnkey, null);
                }
                
                /// <remarks/>
                public void LookupPartnerSession2Async(uint partnerid, string partneruserid, string loginkey, string ssnkey, object userState) {
                    if ((this.onBeginLookupPartnerSession2Delegate == null)) {
                        this.onBeginLookupPartnerSession2Delegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate(this.OnBeginLookupPartnerSession2);
                    }
                    if ((this.onEndLookupPartnerSession2Delegate == null)) {
                        this.onEndLookupPartnerSession2Delegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate(this.OnEndLookupPartnerSession2);
                    }
                    if ((this.onLookupPartnerSession2CompletedDelegate == null)) {
                        this.onLookupPartnerSession2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLookupPartnerSession2Completed);
                    }
                    base.InvokeAsync(this.onBeginLookupPartnerSession2Delegate, new object[] {
                                partnerid,
                                partneruserid,
                                loginkey,
                                ssnkey}, this.onEndLookupPartnerSession2Delegate, this.onLookupPartnerSession2CompletedDelegate, userState);
                }
                
                /// <remarks/>
                public session LookupPartnerSession(uint partnerid, string partneruserid, string loginkey, string ssnkeyorprefix) {
                    return base.Channel.LookupPartnerSession(partnerid, partneruserid, loginkey, ssnkeyorprefix);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public System.IAsyncResult BeginLookupPartnerSession(uint partnerid, string partneruserid, string loginkey, string ssnkeyorprefix, System.AsyncCallback callback, object asyncState) {
                    return base.Channel.BeginLookupPartnerSession(partnerid, partneruserid, loginkey, ssnkeyorprefix, callback, asyncState);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public session EndLookupPartnerSession(System.IAsyncResult result) {
                    return base.Channel.EndLookupPartnerSession(result);
                }

                private System.IAsyncResult OnBeginLookupPartnerSession(object[] inValues, System.AsyncCallback callback, object asyncState)
                {
                    uint partnerid = ((uint)(inValues[0]));
                    string partneruserid = ((string)(inValues[1]));
                    string loginkey = ((string)(inValues[2]));
                    string ssnkeyorprefix = ((string)(inValues[3]));
                    return this.BeginLookupPartnerSession(partnerid, partneruserid, loginkey, ssnkeyorprefix, callback, asyncState);
                }
                
                private object[] OnEndLookupPartnerSession(System.IAsyncResult result) {
                    session retVal = this.EndLookupPartnerSession(result);
                    return new object[] {
                            retVal};
                }
                
                private void OnLookupPartnerSessionCompleted(object state) {
                    if ((this.LookupPartnerSessionCompleted != null)) {
                        System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                        this.LookupPartnerSessionCompleted(this, new LookupPartnerSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
                }
                
                /// <remarks/>
                public void LookupPartnerSessionAsync(uint partnerid, string partneruserid, string loginkey, string ssnkeyorprefix) {
                    this.LookupPartnerSessionAsync(partnerid, partneruserid, loginkey, ssnkeyorprefix, null);
                }
                
                /// <remarks/>
                public void LookupPartnerSessionAsync(uint partnerid, string partneruserid, string loginkey, string ssnkeyorprefix, object userState) {
                    if ((this.onBeginLookupPartnerSessionDelegate == null)) {
                        this.onBeginLookupPartnerSessionDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate(this.OnBeginLookupPartnerSession);
                    }
                    if ((this.onEndLookupPartnerSessionDelegate == null)) {
                        this.onEndLookupPartnerSessionDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate(this.OnEndLookupPartnerSession);
                    }
                    if ((this.onLookupPartnerSessionCompletedDelegate == null)) {
                        this.onLookupPartnerSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLookupPartnerSessionCompleted);
                    }
                    base.InvokeAsync(this.onBeginLookupPartnerSessionDelegate, new object[] {
                                partnerid,
                                partneruserid,
                                loginkey,
                                ssnkeyorprefix}, this.onEndLookupPartnerSessionDelegate, this.onLookupPartnerSessionCompletedDelegate, userState);
                }
                
                /// <remarks/>
                public session LookupVisitorSession(string gssnid, int groupid, string ssnkey) {
                    return base.Channel.LookupVisitorSession(gssnid, groupid, ssnkey);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public System.IAsyncResult BeginLookupVisitorSession(string gssnid, int groupid, string ssnkey, System.AsyncCallback callback, object asyncState) {
                    return base.Channel.BeginLookupVisitorSession(gssnid, groupid, ssnkey, callback, asyncState);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public session EndLookupVisitorSession(System.IAsyncResult result) {
                    return base.Channel.EndLookupVisitorSession(result);
                }

                private System.IAsyncResult OnBeginLookupVisitorSession(object[] inValues, System.AsyncCallback callback, object asyncState)
                {
                    string gssnid = ((string)(inValues[0]));
                    int groupid = ((int)(inValues[1]));
                    string ssnkey = ((string)(inValues[2]));
                    return this.BeginLookupVisitorSession(gssnid, groupid, ssnkey, callback, asyncState);
                }
                
                private object[] OnEndLookupVisitorSession(System.IAsyncResult result) {
                    session retVal = this.EndLookupVisitorSession(result);
                    return new object[] {
                            retVal};
                }
                
                private void OnLookupVisitorSessionCompleted(object state) {
                    if ((this.LookupVisitorSessionCompleted != null)) {
                        System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                        this.LookupVisitorSessionCompleted(this, new LookupVisitorSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
                }
                
                /// <remarks/>
                public void LookupVisitorSessionAsync(string gssnid, int groupid, string ssnkey) {
                    this.LookupVisitorSessionAsync(gssnid, groupid, ssnkey, null);
                }
                
                /// <remarks/>
                public void LookupVisitorSessionAsync(string gssnid, int groupid, string ssnkey, object userState) {
                    if ((this.onBeginLookupVisitorSessionDelegate == null)) {
                        this.onBeginLookupVisitorSessionDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate(this.OnBeginLookupVisitorSession);
                    }
                    if ((this.onEndLookupVisitorSessionDelegate == null)) {
                        this.onEndLookupVisitorSessionDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate(this.OnEndLookupVisitorSession);
                    }
                    if ((this.onLookupVisitorSessionCompletedDelegate == null)) {
                        this.onLookupVisitorSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLookupVisitorSessionCompleted);
                    }
                    base.InvokeAsync(this.onBeginLookupVisitorSessionDelegate, new object[] {
                                gssnid,
                                groupid,
                                ssnkey}, this.onEndLookupVisitorSessionDelegate, this.onLookupVisitorSessionCompletedDelegate, userState);
                }
                
                /// <remarks/>
                public session LookupSession(string data) {
                    return base.Channel.LookupSession(data);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public System.IAsyncResult BeginLookupSession(string data, System.AsyncCallback callback, object asyncState) {
                    return base.Channel.BeginLookupSession(data, callback, asyncState);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public session EndLookupSession(System.IAsyncResult result) {
                    return base.Channel.EndLookupSession(result);
                }

                private System.IAsyncResult OnBeginLookupSession(object[] inValues, System.AsyncCallback callback, object asyncState)
                {
                    string data = ((string)(inValues[0]));
                    return this.BeginLookupSession(data, callback, asyncState);
                }
                
                private object[] OnEndLookupSession(System.IAsyncResult result) {
                    session retVal = this.EndLookupSession(result);
                    return new object[] {
                            retVal};
                }
                
                private void OnLookupSessionCompleted(object state) {
                    if ((this.LookupSessionCompleted != null)) {
                        System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                        this.LookupSessionCompleted(this, new LookupSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
                }
                
                /// <remarks/>
                public void LookupSessionAsync(string data) {
                    this.LookupSessionAsync(data, null);
                }
                
                /// <remarks/>
                public void LookupSessionAsync(string data, object userState) {
                    if ((this.onBeginLookupSessionDelegate == null)) {
                        this.onBeginLookupSessionDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate(this.OnBeginLookupSession);
                    }
                    if ((this.onEndLookupSessionDelegate == null)) {
                        this.onEndLookupSessionDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate(this.OnEndLookupSession);
                    }
                    if ((this.onLookupSessionCompletedDelegate == null)) {
                        this.onLookupSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLookupSessionCompleted);
                    }
                    base.InvokeAsync(this.onBeginLookupSessionDelegate, new object[] {
                                data}, this.onEndLookupSessionDelegate, this.onLookupSessionCompletedDelegate, userState);
                }
                
                /// <remarks/>
                public GlanceSession LookupSessionByUsername(string calltype, string username, string ssnkey) {
                    return base.Channel.LookupSessionByUsername(calltype, username, ssnkey);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public System.IAsyncResult BeginLookupSessionByUsername(string calltype, string username, string ssnkey, System.AsyncCallback callback, object asyncState) {
                    return base.Channel.BeginLookupSessionByUsername(calltype, username, ssnkey, callback, asyncState);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public GlanceSession EndLookupSessionByUsername(System.IAsyncResult result) {
                    return base.Channel.EndLookupSessionByUsername(result);
                }

                private System.IAsyncResult OnBeginLookupSessionByUsername(object[] inValues, System.AsyncCallback callback, object asyncState)
                {
                    string calltype = ((string)(inValues[0]));
                    string username = ((string)(inValues[1]));
                    string ssnkey = ((string)(inValues[2]));
                    return this.BeginLookupSessionByUsername(calltype, username, ssnkey, callback, asyncState);
                }
                
                private object[] OnEndLookupSessionByUsername(System.IAsyncResult result) {
                    GlanceSession retVal = this.EndLookupSessionByUsername(result);
                    return new object[] {
                            retVal};
                }
                
                private void OnLookupSessionByUsernameCompleted(object state) {
                    if ((this.LookupSessionByUsernameCompleted != null)) {
                        System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                        this.LookupSessionByUsernameCompleted(this, new LookupSessionByUsernameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
                }
                
                /// <remarks/>
                public void LookupSessionByUsernameAsync(string calltype, string username, string ssnkey) {
                    this.LookupSessionByUsernameAsync(calltype, username, ssnkey, null);
                }
                
                /// <remarks/>
                public void LookupSessionByUsernameAsync(string calltype, string username, string ssnkey, object userState) {
                    if ((this.onBeginLookupSessionByUsernameDelegate == null)) {
                        this.onBeginLookupSessionByUsernameDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate(this.OnBeginLookupSessionByUsername);
                    }
                    if ((this.onEndLookupSessionByUsernameDelegate == null)) {
                        this.onEndLookupSessionByUsernameDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate(this.OnEndLookupSessionByUsername);
                    }
                    if ((this.onLookupSessionByUsernameCompletedDelegate == null)) {
                        this.onLookupSessionByUsernameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLookupSessionByUsernameCompleted);
                    }
                    base.InvokeAsync(this.onBeginLookupSessionByUsernameDelegate, new object[] {
                                calltype,
                                username,
                                ssnkey}, this.onEndLookupSessionByUsernameDelegate, this.onLookupSessionByUsernameCompletedDelegate, userState);
                }
                
                /// <remarks/>
                public bool GuestConnected(string calltype, string sessionId, int guestId) {
                    return base.Channel.GuestConnected(calltype, sessionId, guestId);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public System.IAsyncResult BeginGuestConnected(string calltype, string sessionId, int guestId, System.AsyncCallback callback, object asyncState) {
                    return base.Channel.BeginGuestConnected(calltype, sessionId, guestId, callback, asyncState);
                }
                
                /// <remarks/>
                [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
                public bool EndGuestConnected(System.IAsyncResult result) {
                    return base.Channel.EndGuestConnected(result);
                }

                private System.IAsyncResult OnBeginGuestConnected(object[] inValues, System.AsyncCallback callback, object asyncState)
                {
                    string calltype = ((string)(inValues[0]));
                    string sessionId = ((string)(inValues[1]));
                    int guestId = ((int)(inValues[2]));
                    return this.BeginGuestConnected(calltype, sessionId, guestId, callback, asyncState);
                }
                
                private object[] OnEndGuestConnected(System.IAsyncResult result) {
                    bool retVal = this.EndGuestConnected(result);
                    return new object[] {
                            retVal};
                }
                
                private void OnGuestConnectedCompleted(object state) {
                    if ((this.GuestConnectedCompleted != null)) {
                        System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SessionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                        this.GuestConnectedCompleted(this, new GuestConnectedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                    }
                }
                
                /// <remarks/>
                public void GuestConnectedAsync(string calltype, string sessionId, int guestId) {
                    this.GuestConnectedAsync(calltype, sessionId, guestId, null);
                }
                
                /// <remarks/>
                public void GuestConnectedAsync(string calltype, string sessionId, int guestId, object userState) {
                    if ((this.onBeginGuestConnectedDelegate == null)) {
                        this.onBeginGuestConnectedDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.BeginOperationDelegate(this.OnBeginGuestConnected);
                    }
                    if ((this.onEndGuestConnectedDelegate == null)) {
                        this.onEndGuestConnectedDelegate = new System.ServiceModel.ClientBase<SessionServiceSoap>.EndOperationDelegate(this.OnEndGuestConnected);
                    }
                    if ((this.onGuestConnectedCompletedDelegate == null)) {
                        this.onGuestConnectedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGuestConnectedCompleted);
                    }
                    base.InvokeAsync(this.onBeginGuestConnectedDelegate, new object[] {
                                calltype,
                                sessionId,
                                guestId}, this.onEndGuestConnectedDelegate, this.onGuestConnectedCompletedDelegate, userState);
                }
            }
        }
