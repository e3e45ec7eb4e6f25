/*
 * Shows a file's artist and lets the user either pick one of the online search's matches or type a
 * new search term. The answer is stored in returning, and the panel then removes itself from its
 * parent. The match list and its button appear only when found is true; otherwise the search row
 * moves up under the label. returning stays "-1" until a click gives a valid answer: a list index,
 * or '#' followed by a term.
 */
#region Usings

using System;
using System.Windows.Forms;

#endregion

namespace MPMusicVids
{
  /// <summary>
  /// Asks the user which match is the file's artist, or for a new search term.
  /// </summary>
  public class ChooseArtist : UserControl
  {
    private Label artistLabel;
    private ListBox mtchList;
    private Button useButton;
    private TextBox searchText;
    private Button srchButton;
    /// <summary>
    /// "-1" until the user answers, then the index of the chosen match, or "#" and a new search term.
    /// </summary>
    public string returning = "-1";

    public ChooseArtist(string artist, string[] artists, bool found)
    {
      artistLabel = new Label();
      mtchList = new ListBox();
      useButton = new Button();
      searchText = new TextBox();
      srchButton = new Button();
      SuspendLayout();
      artistLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                                   System.Drawing.FontStyle.Bold,
                                   System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      artistLabel.Location = new System.Drawing.Point(3, 3);
      artistLabel.Name = "artistLabel";
      artistLabel.Size = new System.Drawing.Size(286, 15);
      artistLabel.Text = "File artist: " + artist;
      int top = 21;
      if (found)
      {
        mtchList.Location = new System.Drawing.Point(3, top);
        mtchList.Name = "mtchList";
        mtchList.Size = new System.Drawing.Size(286, 69);
        foreach (string s in artists)
        {
          // Each match arrives as "name;mbid", so only the text before the first ';' is shown;
          // list index i therefore stands for artists[i], which is the index the use button
          // reports.
          mtchList.Items.Add(s.Split(';')[0]);
        }
        useButton.Location = new System.Drawing.Point(194, top + 72);
        useButton.Name = "useButton";
        useButton.Size = new System.Drawing.Size(95, 23);
        useButton.Text = "Use selected";
        useButton.UseVisualStyleBackColor = true;
        useButton.Click += new System.EventHandler(useButton_Click);
        Controls.Add(mtchList);
        Controls.Add(useButton);
        // 72 down to the button, plus its height of 23 and a gap of 4, makes 99: the search row
        // starts at 21 + 99 = 120 when matches show, else at 21.
        top += 99;
      }
      searchText.Location = new System.Drawing.Point(3, top);
      searchText.Name = "searchText";
      searchText.Size = new System.Drawing.Size(223, 20);
      srchButton.Location = new System.Drawing.Point(232, top);
      srchButton.Name = "srchButton";
      srchButton.Size = new System.Drawing.Size(57, 23);
      srchButton.Text = "Search";
      srchButton.UseVisualStyleBackColor = true;
      srchButton.Click += new System.EventHandler(srchButton_Click);
      Controls.Add(artistLabel);
      Controls.Add(searchText);
      Controls.Add(srchButton);
      Name = "ChooseArtist";
      // 29 fits the 23-pixel search row plus a margin, so the panel is 149 high with matches and
      // 50 without.
      Size = new System.Drawing.Size(292, top + 29);
      ResumeLayout(false);
    }

    /// <summary>
    /// Gives the answer and leaves the panel.
    /// </summary>
    private void answer(string reply)
    {
      returning = reply;
      if (Parent != null)
      {
        // Leaving the parent is how the panel disappears once answered; with no parent, only
        // returning changes.
        Parent.Controls.Remove(this);
      }
    }

    private void useButton_Click(object sender, EventArgs e)
    {
      // With no selection the click does nothing and returning stays "-1".
      if (mtchList.SelectedIndex >= 0)
      {
        answer(mtchList.SelectedIndex.ToString());
      }
    }

    private void srchButton_Click(object sender, EventArgs e)
    {
      // An empty box is ignored, so "#" alone never comes back, though a term of spaces still
      // does.
      if (searchText.Text != "")
      {
        answer("#" + searchText.Text);
      }
    }
  }
}
