/*
 * Serializable enumerations for ad size and placement, calendar units and in-app purchase
 * outcomes.
 */
using UnityEngine;
using System;
using CustomTools;

namespace PluginProps
{
    /// <summary>
    /// Each value equals an OR of AdPos bits. For example, TOPLEFT 3 is LEFT 1 with TOP 2, and
    /// RIGHT 20 is RIGHT 4 with CENTER_VERTICAL 16.
    /// </summary>
    [Serializable]
    public enum AdUserPos {
	TOPLEFT=3, LEFT=17, BOTTOMLEFT=9,
	TOP=34, CENTER=48, BOTTOM=40,
	TOPRIGHT=6, RIGHT=20, BOTTOMRIGHT=12
    }

    [Serializable]
    public enum AdUserType { BANNER = 1, SQUARE = 2 }

    /// <summary>
    /// Each member is a distinct single bit, so positions can be combined with bitwise OR.
    /// </summary>
    [Serializable]
	public enum AdPos {
		LEFT = 1 << 0,
		TOP = 1 << 1,
		RIGHT = 1 << 2,
		BOTTOM = 1 << 3,
		CENTER_VERTICAL = 1 << 4,
		CENTER_HORIZONTAL = 1 << 5,
		CENTER = 1 << 6
	}
	/**
	 * The definitions of ad type
	 */
    [Serializable]
	public enum AdType {
		BANNER = 1,
		SQUARE = 2,
		LEADERBOARD = 3,
		LARGEBANNER = 4,
		SMARTBANNER = 5
	}

    [Serializable]
    public enum CalendarUnit {Year=1<<2, Month=1<<3, Day=1<<4, Hour=1<<5, Minute=1<<6, Second=1<<7, Week=1<<8} //converti en puissance pour gagner du temps 

    [Serializable]
    public enum InAppType { InAppNoPayment, InAppNoWantToBuy, InAppWantToBuy, InAppFailed, InAppRestored, InAppRestoredFailed, InAppBuyed, InAppRefound };

}
