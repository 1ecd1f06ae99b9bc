/*
 * Holds the results of three asynchronous web service calls and declares matching handler
 * delegates that receive them. Each args class keeps the raw object array from the call and
 * exposes its first element, cast to one type, as Result. Reading Result first checks the call's
 * outcome, so handlers should check Error or Cancelled first or expect an exception.
 */
namespace UpdateClient.Caldazo.Update.WebUpdater {
    	
	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
	public delegate void GetIgnoreListCompletedEventHandler(object sender, GetIgnoreListCompletedEventArgs e);

	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
	public delegate void GetLastVersionCompletedEventHandler(object sender, GetLastVersionCompletedEventArgs e);

	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
	public delegate void HaveUnconditionalUpdateCompletedEventHandler(object sender, HaveUnconditionalUpdateCompletedEventArgs e);
	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class GetIgnoreListCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
	    
	    /// <summary>
	    /// Only element 0 is ever read. The constructor does not check the array, so a null or
	    /// empty array fails on the first Result access.
	    /// </summary>
	    private object[] results;
	    
	    internal GetIgnoreListCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
	            base(exception, cancelled, userState) {
	        this.results = results;
	    }
	    
	    /// <remarks/>
	    public string[] Result {
	        get {
	            // If the call failed, this throws a TargetInvocationException wrapping Error; if
	            // it was cancelled, it throws InvalidOperationException. Either happens before the
	            // cast runs.
	            this.RaiseExceptionIfNecessary();
	            // A null element yields a null array, while an element of another type throws
	            // InvalidCastException.
	            return ((string[])(this.results[0]));
	        }
	    }
	}

	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class GetLastVersionCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
	    
	    private object[] results;
	    
	    internal GetLastVersionCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
	            base(exception, cancelled, userState) {
	        this.results = results;
	    }
	    
	    /// <remarks/>
	    public string Result {
	        get {
	            this.RaiseExceptionIfNecessary();
	            // A null element returns null; any element that is not a string throws
	            // InvalidCastException.
	            return ((string)(this.results[0]));
	        }
	    }
	}

	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class HaveUnconditionalUpdateCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
	    
	    private object[] results;
	    
	    internal HaveUnconditionalUpdateCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
	            base(exception, cancelled, userState) {
	        this.results = results;
	    }
	    
	    /// <remarks/>
	    public bool Result {
	        get {
	            this.RaiseExceptionIfNecessary();
	            // Unboxing to bool throws NullReferenceException when element 0 is null, unlike
	            // the reference-typed results above, which return null.
	            return ((bool)(this.results[0]));
	        }
	    }
	}
}
