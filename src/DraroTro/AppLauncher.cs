/*
 * Opens the item's app through the handler when it reports it can, else its store page.
 */
namespace DraroTro {
	public class AppLauncher {

		AppLauncherHandler handler;

		public AppLauncher(AppLauncherHandler handler)
		{
			this.handler = handler;
		}

		public void OpenApp(AppLacuncherItem item)
		{
			if (handler.CanOpenApp(item))
			{
				handler.OpenApp(item);
			} else {
				handler.OpenStore(item);
			}
		}
	}
}
