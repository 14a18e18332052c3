/// <summary>
/// A vinyl, colour or car. An unlock is recorded through DataProvider, so the item stays unlocked
/// when the dictionaries are rebuilt at the next start.
/// </summary>
public class BaseItem {
	public enum CurrencyType { Default }

	public string itemName;
	private string id;
	private bool locked;

	public BaseItem (string id, string itemName, CurrencyType currencyType, int price, bool isLocked) {
		this.id = id;
		this.itemName = itemName;
		locked = isLocked && UnityEngine.PlayerPrefs.GetString (itemName + "_" + id) != "True";
	}

	public bool isLocked {
		get { return locked; }
		set {
			locked = value;
			if (!value) {
				DataProvider.SaveDataToPrefs (itemName, id);
			}
		}
	}
}
