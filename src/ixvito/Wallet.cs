/*
 * Keeps the player's coin and crystal balances by reading and writing them straight through
 * PlayerPrefData, so Wallet holds no copy of its own. The Earn methods add to a balance and record
 * whether that change asked for an automatic refresh. The Play methods replay the "added" boxes
 * that Start hides.
 */
using UnityEngine;
using CustomTools;
using UnityEngine.UI;
using MyCollection;

namespace ixvito {
	public class Wallet : MonoSingleton<Wallet>
	{
		[SerializeField] private GameObject _addCoinsBox;
		[SerializeField] private GameObject _addCrystalBox;

		/// <summary>
		/// Each flag holds the autoRefresh argument of the latest Earn call for its currency, and
		/// stays true until a call passes false.
		/// </summary>
		private bool _coinsAutoRefresh = true;
		private bool _crystalsAutoRefresh = true;

		public int coins
		{	
			get { return PlayerPrefData.instance.Coins.val;	}
			private set { PlayerPrefData.instance.Coins.val = value; }
		}

		public int crystals
		{	
			get { return PlayerPrefData.instance.Crystals.val; }
			private set { PlayerPrefData.instance.Crystals.val = value; }
		}

		public bool coinsAutoRefresh
		{
			get { return _coinsAutoRefresh; }
		}

		public bool crystalsAutoRefresh
		{
			get { return _crystalsAutoRefresh; }
		}

		void Start()
		{	
			_addCoinsBox.SetActive(false);
			_addCrystalBox.SetActive(false);
		}

		public void EarnCoins(int toAdd, bool autoRefresh = true)
        {
			_coinsAutoRefresh = autoRefresh;
			coins = coins + toAdd;
		}

		public void PlayAddCoins()
        {
			// Turning the box off first makes its enable logic run again even when it is already
			// showing.
			_addCoinsBox.SetActive(false);
			_addCoinsBox.SetActive(true);
		}

		public void PlayAddCrystals()
        {
			_addCrystalBox.SetActive(false);
			_addCrystalBox.SetActive(true);
		}

		public void EarnCrystals(int toAdd, bool autoRefresh = true)
        {
			_crystalsAutoRefresh = autoRefresh;
			crystals = crystals + toAdd;
		}
	}
}
