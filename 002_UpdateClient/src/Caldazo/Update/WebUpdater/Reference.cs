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
}
