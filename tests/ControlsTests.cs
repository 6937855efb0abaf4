/*
 * Exercises the custom WinForms controls by calling their protected handlers through Raise, which
 * takes a handler name and its arguments. Some tests set private fields or read private members by
 * reflection, so renaming those members breaks the tests. Painting is checked in two ways: pixels
 * drawn into a Bitmap, or the screen copied after a native WM_PAINT. Dialogs are driven from a
 * callback that WhenShown runs once the dialog is up.
 */
using System.Reflection;
using static ZenriVel.CommonControls.Tests.Ui;

namespace ZenriVel.CommonControls.Tests;

public class ControlsTests
{
    [Fact]
    public void LinkLabelKeywords_links_each_keyword_and_a_click_raises_LinkClicked()
    {
        using var form = new Form();
        var label = new LinkLabelKeywords { AutoSize = true, Text = "See Help or help, then Store" };
        form.Controls.Add(label);
        label.Keywords = " help , Store";

        // Keywords are trimmed and stored joined by commas, whatever spacing was given.
        Assert.Equal("help,Store", label.Keywords);
        // In "See Help or help, then Store", "Help" starts at 4, "help" at 12 and "Store" at 23.
        // So matching ignores case and links every occurrence, not only the first.
        Assert.Equal(new[] { 4, 12, 23 }, label.Links.Cast<LinkLabel.Link>().Select(l => l.Start).OrderBy(s => s));

        LinkLabel.Link clicked = null;
        label.LinkClicked += (_, e) => clicked = e.Link;
        // The link passed to OnLinkClicked must come back unchanged in the LinkClicked event.
        Raise(label, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(label.Links[0]));
        Assert.Same(label.Links[0], clicked);

        // Setting Text rebuilds the links; with no keyword in the new text, none are left.
        label.Text = "nothing here";
        Assert.Empty(label.Links);
    }

    [Fact]
    public void LinkLabelKeywords_refuses_a_keyword_contained_in_another()
    {
        var label = new LinkLabelKeywords { Text = "ipsum 1" };
        // A keyword inside another is refused whichever comes first in the list.
        Assert.Throws<ArgumentOutOfRangeException>(() => label.Keywords = "ipsum 1,ipsum");
        Assert.Throws<ArgumentOutOfRangeException>(() => label.Keywords = "ipsum,ipsum 1");
        // A keyword absent from the text ("lorem") is still accepted and kept.
        label.Keywords = "ipsum 1,lorem";
        Assert.Equal("ipsum 1,lorem", label.Keywords);
    }

    [Fact]
    public void ListBoxReorderable_reinserts_a_dropped_item_at_the_target()
    {
        using var form = new Form();
        var list = new ListBoxReorderable { AllowDrop = true, Height = 200, IntegralHeight = false };
        list.Items.AddRange(new object[] { "A", "B", "C", "D", "E" });
        form.Controls.Add(list);
        form.Show();

        // The private fields dragStarted and dragSourceIndex are set to mimic a drag begun on item
        // 1 ("B"), with no real mouse drag.
        typeof(ListBoxReorderable).GetField("dragStarted", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(list, true);
        typeof(ListBoxReorderable).GetField("dragSourceIndex", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(list, 1);
        // DragEventArgs carries screen coordinates, so a point 2 px inside item 3's rectangle is
        // converted with PointToScreen.
        var target = list.PointToScreen(new Point(5, list.GetItemRectangle(3).Top + 2));
        Raise(list, "OnDragDrop", new DragEventArgs(new DataObject("B"), 0, target.X, target.Y, DragDropEffects.Move, DragDropEffects.Move));

        // "B" is removed from index 1 and inserted at 3, giving A C D B E, and the selection
        // follows it to 3.
        Assert.Equal(new[] { "A", "C", "D", "B", "E" }, list.Items.Cast<string>());
        Assert.Equal(3, list.SelectedIndex);

        // timerScroll is read by reflection to see whether auto-scrolling runs.
        var scroll = (System.Windows.Forms.Timer)typeof(ListBoxReorderable).GetField("timerScroll", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(list);
        typeof(ListBoxReorderable).GetField("dragStarted", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(list, true);
        // The pointer is put 1 px below the list's top while the event carries 0,0. The test
        // therefore depends on the list reading Cursor.Position itself to start scrolling.
        Cursor.Position = list.PointToScreen(new Point(5, 1));
        Raise(list, "OnDragOver", new DragEventArgs(new DataObject("B"), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
        Assert.True(scroll.Enabled);
        // Leaving the list must stop the scroll timer again.
        Raise(list, "OnDragLeave", EventArgs.Empty);
        Assert.False(scroll.Enabled);
    }

    [Fact]
    public void MeterPanel_fills_the_ratio_in_ForeColor_and_clamps_it()
    {
        var meter = new MeterPanel { Size = new Size(200, 10), BackColor = Color.White };
        // On a 200 px wide meter a ratio of 0.25 fills 50 px, so x = 49 is red and x = 51 is still
        // the white BackColor.
        meter.UpdateMeter(Color.Red, 0.25);
        using (var bitmap = Paint(meter))
        {
            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(49, 5).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(51, 5).ToArgb());
        }

        // The one-argument overload keeps the earlier red, and 1.7 is clamped to a full bar: the
        // last pixel, x = 199, is red.
        meter.UpdateMeter(1.7);
        using (var bitmap = Paint(meter))
            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(199, 5).ToArgb());

        // After Clear, even x = 0 shows only the background.
        meter.Clear();
        using (var bitmap = Paint(meter))
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(0, 5).ToArgb());
    }

    /// <summary>
    /// Paints off screen by calling OnPaint with a Graphics over a new bitmap of the control's
    /// size. The caller disposes the returned bitmap.
    /// </summary>
    private static Bitmap Paint(Control control)
    {
        var bitmap = new Bitmap(control.Width, control.Height);
        using var g = Graphics.FromImage(bitmap);
        Raise(control, "OnPaint", new PaintEventArgs(g, control.ClientRectangle));
        return bitmap;
    }

    [Fact]
    public void ListViewColumnSorter_sorts_by_the_column_by_tag_or_text_in_both_orders()
    {
        // Column 1 holds sizes 10, 9 and 100 in both Tag and text. As text they would sort "10",
        // "100", "9", giving b C a; the expected a b C shows the Tag numbers are compared.
        var sorter = new ListViewColumnSorter { SortColumn = 1 };
        using var form = new Form();
        var list = new ListView { View = View.Details, ListViewItemSorter = sorter };
        form.Controls.Add(list);
        form.Show();
        foreach (var (name, size) in new[] { ("b", 10), ("a", 9), ("C", 100) })
        {
            var item = new ListViewItem(name);
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, size.ToString()) { Tag = size });
            list.Items.Add(item);
        }

        list.Sort();
        Assert.Equal("a b C", string.Join(" ", list.Items.Cast<ListViewItem>().Select(i => i.Text)));

        sorter.Order = SortOrder.Descending;
        list.Sort();
        Assert.Equal("C b a", string.Join(" ", list.Items.Cast<ListViewItem>().Select(i => i.Text)));

        sorter.SortColumn = 0;
        sorter.Order = SortOrder.Ascending;
        // Column 0 sorts by text and puts "C" after "a" and "b", so the comparison ignores case;
        // ordinal order would put "C" first.
        list.Sort();
        Assert.Equal("a b C", string.Join(" ", list.Items.Cast<ListViewItem>().Select(i => i.Text)));
        // A pair that is not two ListViewItems compares as equal.
        Assert.Equal(0, sorter.Compare("x", list.Items[0]));
    }

    [Fact]
    public void SelectionRangeSlider_moves_the_nearer_thumb_and_keeps_the_minimum_range()
    {
        // The control is 212 px wide. Pressing near the left thumb moves the minimum, and pressing
        // near the right end moves the maximum.
        var slider = new SelectionRangeSlider { Width = 212, Height = 20 };
        var changes = 0;
        slider.SelectionChanged += (_, _) => changes++;

        Raise(slider, "OnMouseDown", Mouse(46, 5));
        Raise(slider, "OnMouseMove", Mouse(56, 5));
        Raise(slider, "OnMouseUp", Mouse(56, 5));
        Assert.Equal((25, 100), (slider.SelectedMin, slider.SelectedMax));

        Raise(slider, "OnMouseDown", Mouse(196, 5));
        Raise(slider, "OnMouseMove", Mouse(66, 5));
        Assert.Equal(95, slider.SelectedMax);
        Raise(slider, "OnMouseMove", Mouse(76, 5));
        Raise(slider, "OnMouseUp", Mouse(76, 5));
        Assert.Equal((25, 35), (slider.SelectedMin, slider.SelectedMax));

        slider.SelectedMax = 30;
        // With the minimum at 25, a maximum of 30 would leave less than the minimum range, so the
        // assignment is refused and 35 stays.
        Assert.Equal(35, slider.SelectedMax);
        // Four SelectionChanged events have been counted by this point, across the two drags and
        // the refused assignment.
        Assert.Equal(4, changes);

        slider.Max = 30;
        // Lowering Max pulls the selected maximum down to 30 even though the range becomes 5.
        Assert.Equal((25, 30), (slider.SelectedMin, slider.SelectedMax));
    }

    [Fact]
    public void Slider_clamps_its_value_and_changes_thumb_state_with_the_pointer()
    {
        var slider = new Slider(100, new Size(108, 20)) { ColorScheme = SliderColorScheme.Sepia };
        var changes = 0;
        slider.ValueChanged += (_, _) => changes++;
        // Values are clamped to 0 to 100 (the constructor's maximum), and each clamped change
        // raises ValueChanged, hence 2.
        slider.Value = 150;
        Assert.Equal(100, slider.Value);
        slider.Value = -3;
        Assert.Equal(0, slider.Value);
        Assert.Equal(2, changes);

        // A press at x = 50 both sets the value and grabs the thumb. The pressed look is read
        // through the private ThumbState property.
        Raise(slider, "OnMouseDown", Mouse(50, 10));
        Assert.Equal(50, slider.Value);
        Assert.True(slider.ThumbClicked);
        Assert.Equal(SliderThumbState.Pressed, ThumbState(slider));
        Raise(slider, "OnMouseUp", Mouse(50, 10));
        Assert.False(slider.ThumbClicked);
        // After release, moving the pointer away leaves the thumb in its normal state.
        Raise(slider, "OnMouseMove", Mouse(100, 10));
        Assert.Equal(SliderThumbState.Normal, ThumbState(slider));

        using var bitmap = new Bitmap(108, 20);
        using var g = Graphics.FromImage(bitmap);
        // Paints with the Sepia scheme into a bitmap; the test asserts nothing on the pixels, so
        // only a throw would fail it.
        Raise(slider, "OnPaint", new PaintEventArgs(g, slider.ClientRectangle));

        // Resizing keeps the value at 50 and raises no ValueChanged: the count of 3 is the two
        // clamps plus the mouse press.
        slider.Width = 208;
        Assert.Equal(50, slider.Value);
        Assert.Equal(3, changes);

        using var form = new Form();
        var next = new TextBox();
        form.Controls.AddRange(new Control[] { slider, next });
        form.Show();
        slider.Focus();
        // 0x0100 is WM_KEYDOWN; a Tab key-down must be handled by the slider and move focus to the
        // next control.
        var tab = Message.Create(slider.Handle, 0x0100, (IntPtr)Keys.Tab, IntPtr.Zero);
        Assert.True(slider.PreProcessMessage(ref tab));
        Assert.True(next.Focused);
    }

    /// <summary>
    /// Reads a non-public property, so this breaks if ThumbState is renamed or made a field.
    /// </summary>
    private static SliderThumbState ThumbState(Slider slider) =>
        (SliderThumbState)typeof(Slider).GetProperty("ThumbState", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(slider);

    [Fact]
    public void ToolStripSlider_passes_its_settings_to_the_slider_and_raises_ValueChanged_as_itself()
    {
        var item = new ToolStripSlider { ColorScheme = SliderColorScheme.Sepia, Maximum = 10 };
        object sender = null;
        item.ValueChanged += (s, _) => sender = s;
        // 12 is clamped to the Maximum of 10 on the hosted slider. The event's sender is the
        // ToolStripSlider item, not the inner control.
        item.Value = 12;
        Assert.Equal(10, item.SliderControl.Value);
        Assert.Equal(SliderColorScheme.Sepia, item.SliderControl.ColorScheme);
        Assert.Same(item, sender);
        Assert.Null(item.BackgroundImage);
    }

    [Fact]
    public void TablessTabControl_answers_TCM_ADJUSTRECT_itself()
    {
        var tabs = new TablessTabControl();
        // 0x1328 is TCM_ADJUSTRECT. WndProc takes the Message by ref, so Invoke writes the changed
        // message back into args[0], where its Result is read.
        var message = Message.Create(IntPtr.Zero, 0x1328, IntPtr.Zero, IntPtr.Zero);
        var args = new object[] { message };
        typeof(TablessTabControl).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(tabs, args);
        Assert.Equal((IntPtr)1, ((Message)args[0]).Result);
    }

    [Fact]
    public void ToolStripCheckbox_forwards_CheckedChanged_from_its_box()
    {
        var item = new ToolStripCheckbox { Text = "Loop" };
        object sender = null;
        item.CheckedChanged += (s, _) => sender = s;
        item.Checked = true;
        Assert.True(item.CheckBoxControl.Checked);
        // Unlike ToolStripSlider, this item passes on the inner CheckBox as the event's sender.
        Assert.Same(item.CheckBoxControl, sender);
        Assert.Equal("Loop", item.CheckBoxControl.Text);
    }

    [Fact]
    public void ToolStripNumericUpDown_and_PictureBox_pass_through_to_their_controls()
    {
        var number = new ToolStripNumericUpDown { Maximum = 50, DecimalPlaces = 1 };
        // The Value descriptor's ShouldSerializeValue is false while Value is at its default and
        // true once it is set.
        var value = System.ComponentModel.TypeDescriptor.GetProperties(number)["Value"];
        Assert.False(value.ShouldSerializeValue(number));
        number.Value = 20;
        Assert.True(value.ShouldSerializeValue(number));
        Assert.Equal(20, number.NumericUpDownControl.Value);
        // The hosted NumericUpDown throws for a value above its Maximum of 50 rather than clamping
        // it.
        Assert.Throws<ArgumentOutOfRangeException>(() => number.Value = 51);

        using var image = new Bitmap(4, 4);
        var picture = new ToolStripPictureBox { PictureBoxImage = image, SizeMode = PictureBoxSizeMode.Zoom };
        Assert.Same(image, picture.PictureBoxControl.Image);
        Assert.Equal(PictureBoxSizeMode.Zoom, picture.PictureBoxControl.SizeMode);
    }

    [Fact]
    public void ToolStripRadioButtonSplit_checking_one_unchecks_the_rest_of_its_group()
    {
        using var form = new Form { Width = 600 };
        var strip = new ToolStrip();
        form.Controls.Add(strip);
        var a = new ToolStripRadioButtonSplit();
        var b = new ToolStripRadioButtonSplit();
        var c = new ToolStripRadioButtonSplit();
        var other = new ToolStripRadioButtonSplit();
        strip.Items.AddRange(new ToolStripItem[] { a, b, c, other });
        // a, b and c share group 1, while "other" sits alone in group 2 and stays checked through
        // the clicks below.
        a.RadioButtonGroupId = b.RadioButtonGroupId = c.RadioButtonGroupId = 1;
        other.RadioButtonGroupId = 2;
        other.Checked = true;
        form.Show();

        b.PerformButtonClick();
        Assert.Equal(new[] { false, true, false, true }, new[] { a.Checked, b.Checked, c.Checked, other.Checked });
        a.PerformButtonClick();
        Assert.Equal(new[] { true, false, false, true }, new[] { a.Checked, b.Checked, c.Checked, other.Checked });

        // Moving "other" into group 1, where a is already checked, unchecks "other" and keeps a.
        other.RadioButtonGroupId = 1;
        Assert.False(other.Checked);
        Assert.True(a.Checked);
    }

    [Fact]
    public void ToolStripTrackbar_clamps_its_value_and_forwards_ValueChanged()
    {
        var item = new ToolStripTrackbar { Minimum = 0, Maximum = 10, LabelMin = "slow", LabelMax = "fast" };
        var changes = 0;
        item.ValueChanged += (_, _) => changes++;
        // As with Slider, values outside 0 to 10 are clamped and each clamp raises ValueChanged
        // once.
        item.Value = 15;
        Assert.Equal(10, item.TrackBar.Value);
        item.Value = -3;
        Assert.Equal(0, item.TrackBar.Value);
        Assert.Equal(2, changes);
        Assert.Equal("fast", item.TrackBar.LabelMax);
    }

    [Fact]
    public void TrackBarShort_is_as_high_as_its_thumb()
    {
        var bar = new TrackBarShort();
        // Height and preferred height are both 21 px.
        Assert.Equal(21, bar.Height);
        Assert.Equal(21, bar.GetPreferredSize(Size.Empty).Height);
    }

    [Fact]
    public void TrackBarWithLabels_draws_its_labels_after_the_native_paint()
    {
        // The labels take the parent's ForeColor, a red that nothing else on the bar uses.
        using var form = new Form { BackColor = Color.White, ForeColor = Color.Red };
        var bar = new TrackBarWithLabels { Width = 200, Height = 45, ForeColor = Color.Black, LabelMin = "MIN", LabelMax = "MAX" };
        form.Controls.Add(bar);
        form.Show();
        Application.DoEvents();
        // 0x000F is WM_PAINT. It is sent straight to WndProc after DoEvents, and the bar's screen
        // area is then copied, so the labels must be drawn after the native paint to show.
        var args = new object[] { Message.Create(bar.Handle, 0x000F, IntPtr.Zero, IntPtr.Zero) };
        typeof(TrackBarWithLabels).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(bar, args);
        using var bitmap = new Bitmap(200, 45);
        using (var g = Graphics.FromImage(bitmap))
            g.CopyFromScreen(bar.PointToScreen(Point.Empty), Point.Empty, bitmap.Size);
        // Counts strongly red pixels in a band 40 px wide and 20 px high starting at y = 25. x = 0
        // covers the left label, and x = 160 covers the last 40 px for the right one.
        int RedIn(int fromX) => Enumerable.Range(fromX, 40).SelectMany(x => Enumerable.Range(25, 20).Select(y => bitmap.GetPixel(x, y)))
            .Count(p => p.R > 200 && p.G < 100 && p.B < 100);
        Assert.True(RedIn(0) > 0, "LabelMin");
        Assert.True(RedIn(160) > 0, "LabelMax");
    }

    [Fact]
    public void InputNumber_returns_the_number_entered_within_its_limits()
    {
        // The callback runs once the dialog is up. The dialog holds exactly one NumericUpDown,
        // which opens at 1 here, the lower limit nearest the 0 passed below.
        WhenShown<InputNumber>(dialog =>
        {
            var box = All(dialog).OfType<NumericUpDown>().Single();
            Assert.Equal(1, box.Value);
            box.Value = 200;
            ((Button)dialog.AcceptButton).PerformClick();
        });
        // Setting the box to 200 and clicking AcceptButton returns OK with 200 in the out value.
        Assert.Equal(DialogResult.OK, InputNumber.ShowDialog("Universe", "Pick", 1, 512, 0, false, out var value));
        Assert.Equal(200, value);

        WhenShown<InputNumber>(dialog =>
        {
            var box = All(dialog).OfType<NumericUpDown>().Single();
            // With hexadecimal on, the passed 999 appears as 255, the upper limit, and the text
            // "1F" validates to 31.
            Assert.True(box.Hexadecimal);
            Assert.Equal(255, box.Value);
            box.Text = "1F";
            box.Validate();
            ((Button)dialog.CancelButton).PerformClick();
        });
        // Cancel still returns the last validated number, 31, in the out value.
        Assert.Equal(DialogResult.Cancel, InputNumber.ShowDialog(null, null, 0, 255, 999, true, out value));
        Assert.Equal(31, value);
    }

    [Fact]
    public void STAThread_runs_work_on_its_thread_until_disposed()
    {
        // Mono runs Dispose's ExitThread on the calling thread (see README), so the caller here is
        // a thread of its own that no later test shares.
        Exception failure = null;
        // Failures inside the thread are caught and checked after Join. That way an assertion
        // fails this test instead of escaping on another thread.
        var caller = new Thread(() =>
        {
            try
            {
                var sta = new STAThread();
                // Invoke runs the delegate on the STA thread and returns its result: 3 + 2 = 5.
                Assert.Equal(5, sta.Invoke(new Func<int, int>(x => x + 2), 3));
                var done = new ManualResetEventSlim();
                // BeginInvoke does not wait, so the test waits up to 5000 ms for the event to be
                // set.
                sta.BeginInvoke(new Action(done.Set));
                Assert.True(done.Wait(5000));
                sta.Dispose();
                // After Dispose, Invoke throws ObjectDisposedException instead of queueing work.
                Assert.Throws<ObjectDisposedException>(() => sta.Invoke(new Action(() => { })));
            }
            catch (Exception e)
            {
                failure = e;
            }
        });
        caller.Start();
        caller.Join();
        Assert.Null(failure);
    }

}
