/*
 * Shows and hides a progress indicator; Show's title defaults to "Loading".
 */
namespace Portal.Controller
{
	public interface IProgressInterface
	{
		void Show(string title = "Loading");
		void Hide();

	}
}
