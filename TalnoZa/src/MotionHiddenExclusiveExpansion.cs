using System;
using System.Collections.Generic;

namespace TalnoZa
{
	/// <summary>
	/// Groups MotionHiddenContainer instances so that only one of them is expanded at a time:
	/// when one expands, the others collapse. Each container must have its InnerControl set
	/// before it is added.
	/// </summary>
	public class MotionHiddenExclusiveExpansion
	{
		private List<MotionHiddenContainer> mobjContainers = new List<MotionHiddenContainer>();

		public void Add(MotionHiddenContainer container)
		{
			mobjContainers.Add(container);
			container.ExpandedChanged += new EventHandler(container_ExpandedChanged);
		}

		private void container_ExpandedChanged(object sender, EventArgs e)
		{
			// Only an expansion closes the others; the collapses it causes come back here with
			// Expanded false and do nothing.
			MotionHiddenContainer objExpanded = (MotionHiddenContainer)sender;
			if (!objExpanded.Expanded)
				return;

			foreach (MotionHiddenContainer objContainer in mobjContainers)
			{
				if (objContainer != objExpanded)
					objContainer.Expanded = false;
			}
		}
	}
}
