/*
 * Defines a uint-backed enumeration of 37 track values, numbered implicitly from 0 in declaration
 * order.
 */
namespace RMRType
{
	public enum Track : uint
	{
		/// <summary>
		/// Each value comes only from its position, so the trailing numbers stay correct only while
		/// no member above them is inserted, removed or reordered.
		/// </summary>
		EMPTY,			//0
		GOLD_FLOOR,		//1
		GOLD_CEILING,	//2
		DYNAMITE,		//3
		STALGAMITE,		//4
		DON_KROKO,		//5
		ROCKS,			//6
		CHASM,			//7
		WAGON_LEFT,		//8
		WAGON_RIGHT,	//9
		GOLD2_FLOOR,	//10
		HOLE,			//11
		SPIDER,			//12
		DIAMOND,		//13
		AFSKYLIA,		//14
		DON_KROKO1,		//15
		DON_KROKO2_L,	//16
		DON_KROKO2_R,	//17
		DON_KROKO3,		//18
		DON_KROKO_GROUND,//19
		AFSKYLIA_EASY,	//20
		PICKUP_SPEED,	//21
		PICKUP_LIFE,	//22
		PICKUP_INVINCIBLE,	//23
		PICKUP_TIME,	//24
		FAIRY_DIAMOND,	//25
		SMALL_WEB,		//26
		SMALL_WEB_HIGH,	//27
		SMALL_WEB_LOW,	//28
		FISSURE,		//29
		STALACTITE,		//30
		SKYLLA_SPELL,	//31
		DARK_CRYSTAL,	//32
		MYSTERY_BOX,	//33
		PUDDLE,			//34
		WAGON_STATIC,	//35
		/// <summary>
		/// A member appended after this one would get 37 and leave every existing value unchanged.
		/// </summary>
		BOOST_PAD,		//36
	};
}
