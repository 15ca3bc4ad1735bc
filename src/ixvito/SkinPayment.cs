/*
 * Read-only pairing of a skin's price category and payment type, set in the inspector.
 */
namespace ixvito 
{
	using System;
	using UnityEngine;

	[Serializable]
	public class SkinPayment
	{
		[SerializeField]
		int					_priceCategory;

		[SerializeField]
		EPaymentType		_paymentType;

		public int priceCategory
		{
			get { return _priceCategory; }
		}

		public EPaymentType paymentType
		{
			get { return _paymentType; }
		}
	}
}
