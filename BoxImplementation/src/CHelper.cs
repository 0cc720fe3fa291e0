/*
 * Groups a file id, a Box client, and source and destination strings in one object.
 */
using Box.V2;
using System.Runtime.ExceptionServices;

namespace BoxImplementation
{
	class CHelper
	{ 
		 public string FileId { get; set; }
		 public BoxClient boxClient { get; set; }
		 public string Source { get; set; }
		 public string Destination { get; set; }

		
	}
}
