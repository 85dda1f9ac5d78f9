/*
 * Defines the row item kinds and a scroll bar contract. The contract reads and writes its state
 * through paired method overloads instead of properties, and it inherits change notification from
 * INotifyPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal enum RowItemKind {
    RowItem,
    RowItemText,
    RowItemImage,
    RowItemRectangle,
    RowItemCheckBox
}

internal interface IScrollBar : INotifyPropertyChanged {
    /// <summary>
    /// Getters take no arguments, and each setter is a same-named overload that takes the new
    /// value, as ClientSize shows.
    /// </summary>
    Point Location();
    void Move(Point moveTo);
    Size ClientSize();
    void ClientSize(Size value);
    bool IsActive();
    void IsActive(bool value);

    void InvalidateControl(Graphics graphics);

    int Width();
    void Width(int value);
    int Height();
    void Height(int value);
    int Top();
    void Top(int value);
    int Left();
    void Left(int value);
    int Opacity();
    void Opacity(int value);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    void Refreshed2(EventHandler value);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    void Refreshed(EventHandler value);
}
