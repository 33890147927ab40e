/*
 * Holds the public costOfRepairComplect value; both methods are empty.
 */
namespace DrataVia {
	public class BankItems : BaseUI{

		public int costOfRepairComplect;

		public void SetItemsPanelsInfo() {
		}

		void Start () {
			
		}
	}
}
