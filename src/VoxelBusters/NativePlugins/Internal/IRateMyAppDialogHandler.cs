/*
 * Splits the rate-app dialog into roles. A view controller shows the buttons and reports the
 * pressed button's name through a callback, a responder handles the three choices, and an
 * operation handler runs routines.
 */
namespace VoxelBusters.NativePlugins.Internal
{
	public delegate void ShowDialogResultDelegate(string _buttonName);

	public interface IRateMyAppEventResponder
	{
		void OnRemindMeLater ();
		
		void OnRate ();
		
		void OnDontShow ();
	}
	
	public interface IRateMyAppOperationHandler
	{
		void Execute (System.Collections.IEnumerator _routine);
	}
	
	public interface IRateMyAppViewController
	{
		void ShowDialog (string _title, string _message, string[] _buttons, ShowDialogResultDelegate _onCompletion);
	}
}
