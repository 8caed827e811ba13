using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable S1118, S3442, S3217, CS8632, IDE1006, CS8669, CS8768, CS8618, CS0108, CS0649, S101, S3903, S3218, S1133, S4487, SWC150, SWC153

public sealed class StatusIndicator : UserControl
{
    private IndicatorStatus status;
    private bool isBold;
    private IContainer components;
    internal Label CaptionLabel;
    internal PictureBox IconBox;
    internal ImageList IconList;

    public StatusIndicator()
    {
        InitializeComponent();
    }

    public string Caption { set => CaptionLabel.Text = value; }

    public IndicatorStatus Status
    {
        set
        {
            status = value;
            CaptionLabel.Font = new Font(CaptionLabel.Font, FontStyle.Regular);
            switch (status)
            {
                case 0: IconBox.Image = null; break;
                case IndicatorStatus.enabled:
                    IconBox.Image = IconList.Images[0];
                    CaptionLabel.Font = new Font(CaptionLabel.Font, FontStyle.Bold);
                    break;
                case IndicatorStatus.working:
                    IconBox.Image = IconList.Images[1];
                    break;
                case IndicatorStatus.waiting:
                    IconBox.Image = IconList.Images[2];
                    break;
                case IndicatorStatus.disabled:
                    IconBox.Image = null;
                    break;
                case IndicatorStatus.complete:
                case IndicatorStatus.warn:
                case IndicatorStatus.error: break;
            }
        }
    }

    public bool IsBold
    {
        set
        {
            isBold = value;
            if (isBold)
            {
                CaptionLabel.Font = new Font(CaptionLabel.Font, FontStyle.Bold);
            }
            else
            {
                CaptionLabel.Font = new Font(CaptionLabel.Font, FontStyle.Regular);
            }
        }
    }

#pragma warning disable S3925, CA1859

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new(typeof(StatusIndicator));
        CaptionLabel = new Label();
        IconBox = new PictureBox();
        IconList = new ImageList(components);
        ((ISupportInitialize)IconBox).BeginInit();
        base.SuspendLayout();
        CaptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        CaptionLabel.BackColor = Color.Transparent;
        CaptionLabel.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
        CaptionLabel.ForeColor = SystemColors.Control;
        CaptionLabel.Location = new Point(26, 0);
        CaptionLabel.Name = "Name";
        CaptionLabel.Size = new Size(133, 29);
        CaptionLabel.TabIndex = 1;
        CaptionLabel.TextAlign = ContentAlignment.MiddleLeft;
        IconBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        IconBox.BackColor = Color.Transparent;
        IconBox.Location = new Point(0, 3);
        IconBox.Name = "StateIcon";
        IconBox.Size = new Size(25, 29);
        IconBox.SizeMode = PictureBoxSizeMode.CenterImage;
        IconBox.TabIndex = 2;
        IconBox.TabStop = false;
        IconList.ImageStream = (ImageListStreamer)resources.GetObject("imageListStatus.ImageStream");
        IconList.TransparentColor = Color.Transparent;
        IconList.Images.SetKeyName(0, "user");
        IconList.Images.SetKeyName(1, "working");
        IconList.Images.SetKeyName(2, "pending");
        base.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.Transparent;
        base.Controls.Add(IconBox);
        base.Controls.Add(CaptionLabel);
        base.Name = "UC_ActionsStep";
        base.Size = new Size(150, 29);
        ((ISupportInitialize)IconBox).EndInit();
        base.ResumeLayout(false);
    }
}
