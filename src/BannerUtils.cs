/// <summary>
/// Enumerates banner placements (top, bottom) and banner kinds (standard, smart).
/// </summary>
public enum BannerPosition { TOP, BOTTOM }
public enum BannerType { Banner, SmartBanner }
