/*
 * Lists the stored artists and reloads the list after either dialog it opens is closed: the editor
 * for the selected artist, or the rescan. The list holds Artist objects, so the names shown come
 * from Artist.ToString and the selection can be cast back to Artist.
 */
#region Usings

using System;
using System.Windows.Forms;
using MPMusicVids.Data;

#endregion

namespace MPMusicVids
{
  public class Setup : Form
  {
    private Label label1;
    private ListBox artistList;
    private Button editButton;
    private Button rescanButton;
    private DataManager dm = MusicVidsMain.dm;

    private void InitializeComponent()
    {
      label1 = new Label();
      artistList = new ListBox();
      editButton = new Button();
      rescanButton = new Button();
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
      label1.Size = new System.Drawing.Size(50, 13);
      label1.TabIndex = 0;
      label1.Text = "Artists:";
      // 
      // artistList
      // 
      artistList.FormattingEnabled = true;
      artistList.Location = new System.Drawing.Point(15, 28);
      artistList.Name = "artistList";
      artistList.Size = new System.Drawing.Size(295, 212);
      artistList.TabIndex = 1;
      // 
      // editButton
      // 
      editButton.Location = new System.Drawing.Point(154, 248);
      editButton.Name = "editButton";
      editButton.Size = new System.Drawing.Size(75, 20);
      editButton.TabIndex = 2;
      editButton.Text = "Edit Artist";
      editButton.UseVisualStyleBackColor = true;
      editButton.Click += new System.EventHandler(editButton_Click);
      // 
      // rescanButton
      // 
      rescanButton.Location = new System.Drawing.Point(235, 248);
      rescanButton.Name = "rescanButton";
      rescanButton.Size = new System.Drawing.Size(75, 20);
      rescanButton.TabIndex = 3;
      rescanButton.Text = "Rescan";
      rescanButton.UseVisualStyleBackColor = true;
      rescanButton.Click += new System.EventHandler(rescanButton_Click);
      // 
      // Setup
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(322, 278);
      Controls.Add(rescanButton);
      Controls.Add(editButton);
      Controls.Add(artistList);
      Controls.Add(label1);
      FormBorderStyle = FormBorderStyle.FixedToolWindow;
      Name = "Setup";
      Text = " Music Videos";
      ResumeLayout(false);
      PerformLayout();
    }

    public Setup()
    {
      InitializeComponent();
      LoadArtists();
    }

    private void LoadArtists()
    {
      artistList.Items.Clear();
      foreach (Artist artist in dm.getArtists())
      {
        artistList.Items.Add(artist);
      }
    }

    private void editButton_Click(object sender, EventArgs e)
    {
      // Nothing selected: nothing to edit.
      if (artistList.SelectedItem != null)
      {
        new NewArtist((Artist)artistList.SelectedItem).ShowDialog();
        LoadArtists();
      }
    }

    private void rescanButton_Click(object sender, EventArgs e)
    {
      new Rescan().ShowDialog();
      LoadArtists();
    }
  }
}
