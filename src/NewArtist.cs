/*
 * A dialog for editing an artist's name and biography, or re-assigning it to another search match.
 * On opening it searches by the artist's current name, shows the artist, and lists the matches.
 * Picking a match fetches that match's details and replaces the artist being edited while keeping
 * its ID. Save copies both text boxes onto the artist and hands it to the shared data manager.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Windows.Forms;
using MPMusicVids.Data;
using MPMusicVids.Importer;
using Timer = System.Windows.Forms.Timer;

#endregion

namespace MPMusicVids
{
  public class NewArtist : Form
  {
    private IContainer components;
    private Label label1;
    private TextBox bioText;
    private TextBox nameText;
    private ListBox mtchList;
    private Label label2;
    private Label label3;
    private TextBox searchText;
    private Button srchButton;
    private Button saveButton;
    private Button button1;
    private Artist thisArtist;
    private ArtistSearch search = new ArtistSearch();
    private string[] results;
    private DataManager dm = MusicVidsMain.dm;
    private string[] selectedArtist;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      label1 = new Label();
      bioText = new TextBox();
      nameText = new TextBox();
      mtchList = new ListBox();
      label2 = new Label();
      label3 = new Label();
      searchText = new TextBox();
      srchButton = new Button();
      saveButton = new Button();
      button1 = new Button();
      SuspendLayout();
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                                   System.Drawing.FontStyle.Bold,
                                   System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      label1.Location = new System.Drawing.Point(12, 9);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(40, 13);
      label1.TabIndex = 0;
      label1.Text = "Artist:";
      // 
      // bioText
      // 
      bioText.Location = new System.Drawing.Point(15, 32);
      bioText.Multiline = true;
      bioText.Name = "bioText";
      bioText.Size = new System.Drawing.Size(295, 212);
      bioText.TabIndex = 1;
      // 
      // nameText
      // 
      nameText.Location = new System.Drawing.Point(58, 6);
      nameText.Name = "nameText";
      nameText.Size = new System.Drawing.Size(252, 20);
      nameText.TabIndex = 2;
      // 
      // mtchList
      // 
      mtchList.FormattingEnabled = true;
      mtchList.Location = new System.Drawing.Point(326, 32);
      mtchList.Name = "mtchList";
      mtchList.Size = new System.Drawing.Size(338, 212);
      mtchList.TabIndex = 3;
      mtchList.SelectedIndexChanged += new System.EventHandler(mtchList_SelectedIndexChanged);
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                                   System.Drawing.FontStyle.Bold,
                                   System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      label2.Location = new System.Drawing.Point(323, 9);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(143, 13);
      label2.TabIndex = 4;
      label2.Text = "Other possible matches:";
      // 
      // label3
      // 
      label3.AutoSize = true;
      label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                                   System.Drawing.FontStyle.Bold,
                                   System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      label3.Location = new System.Drawing.Point(323, 251);
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size(86, 13);
      label3.TabIndex = 5;
      label3.Text = "Search again:";
      // 
      // searchText
      // 
      searchText.Location = new System.Drawing.Point(415, 248);
      searchText.Name = "searchText";
      searchText.Size = new System.Drawing.Size(186, 20);
      searchText.TabIndex = 6;
      // 
      // srchButton
      // 
      srchButton.Location = new System.Drawing.Point(607, 248);
      srchButton.Name = "srchButton";
      srchButton.Size = new System.Drawing.Size(57, 20);
      srchButton.TabIndex = 7;
      srchButton.Text = "Search";
      srchButton.UseVisualStyleBackColor = true;
      srchButton.Click += new System.EventHandler(srchButton_Click);
      // 
      // saveButton
      // 
      saveButton.Location = new System.Drawing.Point(235, 248);
      saveButton.Name = "saveButton";
      saveButton.Size = new System.Drawing.Size(75, 20);
      saveButton.TabIndex = 8;
      saveButton.Text = "Save";
      saveButton.UseVisualStyleBackColor = true;
      saveButton.Click += new System.EventHandler(saveButton_Click);
      // 
      // button1
      // 
      button1.Location = new System.Drawing.Point(154, 248);
      button1.Name = "button1";
      button1.Size = new System.Drawing.Size(75, 20);
      button1.TabIndex = 9;
      button1.Text = "Cancel";
      button1.UseVisualStyleBackColor = true;
      button1.Click += new System.EventHandler(button1_Click);
      // 
      // NewArtist
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(676, 278);
      Controls.Add(button1);
      Controls.Add(saveButton);
      Controls.Add(srchButton);
      Controls.Add(searchText);
      Controls.Add(label3);
      Controls.Add(label2);
      Controls.Add(mtchList);
      Controls.Add(nameText);
      Controls.Add(bioText);
      Controls.Add(label1);
      FormBorderStyle = FormBorderStyle.FixedToolWindow;
      Name = "NewArtist";
      Text = " Edit/Re-Assign Artist";
      ResumeLayout(false);
      PerformLayout();
    }

    public NewArtist(Artist artist)
    {
      this.thisArtist = artist;
      InitializeComponent();
      // The search uses the artist's name, so the artist must be stored first, and the controls
      // must exist before they are filled.
      results = search.GetArtists(thisArtist.ToString());
      LoadArtist();
      LoadBox(results);
    }

    private void LoadBox(string[] results)
    {
      mtchList.Items.Clear();
      foreach (string s in results)
      {
        // Each result is a ';'-separated string and only its first field is shown, so list index i
        // still maps to results[i].
        mtchList.Items.Add(s.Split(';')[0]);
      }
    }

    private void LoadArtist()
    {
      nameText.Text = thisArtist.ToString();
      bioText.Text = thisArtist.Bio;

    }

    private void mtchList_SelectedIndexChanged(object sender, EventArgs e)
    {
      int i = mtchList.SelectedIndex;
      // The index is -1 when nothing is selected, for example after the list is cleared.
      if (i < 0)
      {
        return;
      }
      bioText.Text = nameText.Text = "Loading, Please wait...";
      string s = results[i];
      selectedArtist = search.GetArtistInfo((s.Split(';')[1]), s.Split(';')[0]);
      // The existing ID is kept, so saving updates the same record.
      thisArtist = new Artist(thisArtist.ID, selectedArtist[0], selectedArtist[1], selectedArtist[2]);
      LoadArtist();
    }

    private void saveButton_Click(object sender, EventArgs e)
    {
      thisArtist.Bio = bioText.Text;
      thisArtist.Name = nameText.Text;
      int result = dm.addArtist(thisArtist);
      // Any result other than 1 shows an error and leaves the dialog open.
      if (result == 1)
      {
        DialogResult = DialogResult.OK;
        Close();
      }
      else
      {
        MessageBox.Show("Error");
      }
    }

    private void srchButton_Click(object sender, EventArgs e)
    {
      results = search.GetArtists(searchText.Text);
      LoadBox(results);
    }

    private void button1_Click(object sender, EventArgs e)
    {
      Close();
    }
  }
}
