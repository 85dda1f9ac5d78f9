/// <summary>
/// Row item of kind RowItemImage, set through ls, holding a BoundComponent and an image index;
/// index changes pass a PropertyChangedEventArgs to __nbcc4a5778245be0911ba863f.
/// </summary>
internal sealed class ImageRowItem : ItemBase2 {
    private BoundComponent image;
    private int imageIndex = 0;

    public ImageRowItem() {
      ls(RowItemKind.RowItemImage);
    }

    public ImageRowItem(BoundComponent image, int imageIndex) : this() {
      this.image = image;
      this.imageIndex = imageIndex;
    }

    internal BoundComponent GetImage() {
      return image;
    }

    /// <summary>
    /// Replacing the component raises no change notification, unlike SetImageIndex.
    /// </summary>
    internal void SetImage(BoundComponent value) {
      image = value;
    }

    public int GetImageIndex() {
      return imageIndex;
    }

    public void SetImageIndex(int value) {
      imageIndex = value;
      __nbcc4a5778245be0911ba863f(this, new System.ComponentModel.PropertyChangedEventArgs(Strings.gw(1870717310)));
    }
}
