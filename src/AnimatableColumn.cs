/*
 * Lets a grid column's width be animated through a plain double dependency property. Each change
 * to AnimatableColumnWidth is copied into Width as an absolute pixel GridLength, so 120 becomes
 * 120 pixels.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BelraRio.Toolbox
{
    public class AnimatableColumn : ColumnDefinition
    {
        public static readonly DependencyProperty AnimatableColumnWidthProperty =
    DependencyProperty.Register("AnimatableColumnWidth", typeof(Double), typeof(ColumnDefinition), new PropertyMetadata(0d));

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (object.ReferenceEquals(e.Property, AnimatableColumnWidthProperty))
                this.Width = new GridLength((Double)e.NewValue);
        }
    }
}
