using System;

namespace SELTANIA.RReportVB
{
	/*
	Classes that implement this need to define how they respond to changes in
	RField objects.
	*/
	interface RFieldListener
	{
	  /// <summary>
	  /// Receives the changed object and a name identifying what changed.
	  /// </summary>
	  void RFieldChanged(Object o, string name);
	}
}
