/*
 * Task outcomes; Complete is 0 and the rest count 1 to 4, so the default is Complete.
 */
using System.Windows.Forms;
//-----------------------------------------------------------------
namespace DropBoxImplementation
{
	public enum EnumTaskStatus
	{
		Complete = 0,
		PartiallyComplete,
		AbortedByUser,
		Failed,
		Processing
	}
}
//-----------------------------------------------------------------
