/*
 * Finds which configured seasonal event covers a calendar date, ignoring the year. Buffer checks
 * each serialized date range and caches the first match's name, or None if none match. GetCurrent
 * runs Buffer once with the local date and returns the cached value until Buffer is called again.
 */
using System;
using CustomTools;
using UnityEngine;

namespace ixvito
{
	public class SpecialEventManager: MonoSingleton< SpecialEventManager >
	{
		[Serializable]
		public class SpecialEvent
		{
			[SerializeField]
			private EEventName _name;
			
			public EEventName name
			{
				get
				{
					return _name;
				}
			}
			
			[SerializeField, Range( 1, 12 )]
			private int _startMonth = 1;
			
			[SerializeField, Range( 1, 31 )]
			private int _startDay = 1;
			
			[SerializeField, Range( 1, 12 )]
			private int _endMonth = 1;
			
			[SerializeField, Range( 1, 31 )]
			private int _endDay = 1;

			public bool IsCurrent( int month, int day )
			{
				if( _startMonth == _endMonth )
				{
					if( month != _startMonth )
					{
						return false;
					}
					return _startDay <= day && day <= _endDay;
				}

				if( month == _startMonth )
				{
					return _startDay <= day;
				}
				
				if( month == _endMonth )
				{
					return day <= _endDay;
				}
				
				// Ranges are inclusive and may wrap past year end. For example, Dec 20 to Jan 10
				// accepts Dec 25 through the start-month check, while November fails this final
				// test.
				if( _startMonth < _endMonth )
				{
					return _startMonth < month && month < _endMonth;
				}
				return _startMonth < month || month < _endMonth;
			}
		}
	
		[SerializeField]
		private SpecialEvent[] _events = new SpecialEvent[ 0 ];
		
		private EEventName _current;
		
		private bool _checked = false;
	
		public EEventName GetCurrent()
		{
			if( _checked == false )
			{
				Buffer( DateTime.Now );
			}
			return _current;
		}
		
		public void Buffer( DateTime time )
		{
			_checked = true;
			int month = time.Month;
			int day = time.Day;
			
			// The first match wins, so earlier entries take precedence over overlapping ones.
			for( int i = 0; i < _events.Length; ++i )
			{
				if( _events[ i ].IsCurrent( month, day ) == false )
				{
					continue;
				}
				_current = _events[ i ].name;
				return;
			}
			
			_current = EEventName.None;
		}
	}
}
