/*
 * Contract for saving one email and password pair and checking accounts.
 */
namespace Portal.Controller
{
	public interface ILoginStoreService
	{
		void SaveLogin (string email,string password);
		string GetEmail ();
		string GetPassword ();
		bool LoginExists (string account);


	}
}
