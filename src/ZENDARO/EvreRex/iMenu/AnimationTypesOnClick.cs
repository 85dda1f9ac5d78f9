namespace EvreRex.iMenu {
  /// <summary>
  /// Whether to use an animation when pressing an item (one of the options below), or instead use an image marked to be pressed animation or none
  /// </summary>
  public enum AnimationTypesOnClick { 
    /// <summary>
    /// No animation or pressed image
    /// </summary>
    None,
    /// <summary>
    /// Zoom on the current item to show confirmation, recommend size of the enlarged item to allow it to fit in discrete steps with item margins within the pages horizontal size times number of columns
    /// </summary>
    ZoomIn,
    /// <summary>
    /// Zoom out on the whole page (perhaps bounce back after deflating too much), recommending to plan for the animation in the page design whether to use partly or completely empty tabs
    /// </summary>
    ZoomOutWholePage,
    /// <summary>
    /// Zoom out on the pressed item only
    /// </summary>
    ZoomOut,
    /// <summary>
    /// Show a pressed bitmap when pressing an item. Should match the image size of the normal image
    /// </summary>
    UsePressedImage
  };
}
