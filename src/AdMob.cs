#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IPHONE
using UnityEngine;

public enum AdHorizontalPosition {
	CENTER_HORIZONTAL = 0,
	LEFT = 1,
	RIGHT = 2
}

public enum AdVerticalPosition {
	CENTER_VERTICAL = 0,
	TOP = 1,
	BOTTOM = 2
}

public enum AdSize {
	BANNER = 0,
	IAB_MRECT = 1,
	IAB_BANNER = 2,
	IAB_LEADERBOARD = 3,
	SMART_BANNER = 4
}

public enum AdGender {
	/** 未知 */
	UNKNOWN = 0,
	/** 男 */
	MALE = 1,
	/** 女 */
	FEMALE = 2
}

public enum AdMonth {
	/** 1月 */
	JANUARY = 0,
	/** 2月 */
	FEBRUARY = 1,
	/** 3月 */
	MARCH = 2,
	/** 4月 */
	APRIL = 3,
	/** 5月 */
	MAY = 4,
	/** 6月 */
	JUNE = 5,
	/** 7月 */
	JULY = 6,
	/** 8月 */
	AUGUST = 7,
	/** 9月 */
	SEPTEMBER = 8,
	/** 10月 */
	OCTOBER = 9,
	/** 11月 */
	NOVEMBER = 10,
	/** 12月 */
	DECEMBER = 11
}

public enum AdMockupStyle {
	DARK = 0,
	LIGHT = 1
}

public enum AdOrientation {
	HORIZONTAL = 0,
	VERTICAL = 1
}
#endif
