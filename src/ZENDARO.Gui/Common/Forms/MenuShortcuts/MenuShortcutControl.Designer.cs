using EvreRex.TransparentControls;
using System.Drawing;
namespace ZENDARO.Gui.Common.Forms.MenuShortcuts
{
   partial class MenuShortcutControl
   {
      /// <summary> 
      /// 필수 디자이너 변수입니다.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary> 
      /// 사용 중인 모든 리소스를 정리합니다.
      /// </summary>
      /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }

         ResourceManager.Instance.CultureChanged -= new System.EventHandler(InstanceCultureChanged);
         ClearMenus();

         base.Dispose(disposing);
      }

      #region 구성 요소 디자이너에서 생성한 코드

      /// <summary> 
      /// 디자이너 지원에 필요한 메서드입니다. 
      /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenuShortcutControl));
         this.HeaderPanel = new System.Windows.Forms.Panel();
         this.InfoLabel = new TLabel();
         this.NextButton = new TImageButton();
         this.BackButton = new TImageButton();
         this.MenuPanel = new System.Windows.Forms.Panel();
         this.HeaderPanel.SuspendLayout();
         this.SuspendLayout();

         this.InfoLabel.MarginLeftRight = 0;
         this.InfoLabel.MarginTopBottom = 0;
         this.InfoLabel.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
         this.InfoLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;

         this.NextButton.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleRight;
         this.BackButton.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleLeft;

         this.NextButton.ImageDesignerNormal = ((Bitmap)(resources.GetObject("NextButton.ImageDesignerNormal")));
         this.BackButton.ImageDesignerNormal = ((Bitmap)(resources.GetObject("BackButton.ImageDesignerNormal")));
         
         // 
         // HeaderPanel
         // 
         this.HeaderPanel.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
               this.HeaderPanel.Controls.Add(this.InfoLabel);
               this.HeaderPanel.Controls.Add(this.NextButton);
               this.HeaderPanel.Controls.Add(this.BackButton);
               this.HeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
               this.HeaderPanel.Location = new System.Drawing.Point(0, 0);
               this.HeaderPanel.Name = "HeaderPanel";
               this.HeaderPanel.Size = new System.Drawing.Size(685, 26);

               // 
               // InfoLabel
               // 
               this.InfoLabel.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
               this.InfoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
               this.InfoLabel.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
               this.InfoLabel.ForeColor = System.Drawing.SystemColors.Control;
               this.InfoLabel.Location = new System.Drawing.Point(100, 0);
               this.InfoLabel.Name = "InfoLabel";
               this.InfoLabel.Size = new System.Drawing.Size(485, 26);
               this.InfoLabel.Text = "Page#";
         // 
         // NextButton
         // 
         this.NextButton.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
               this.NextButton.Dock = System.Windows.Forms.DockStyle.Right;
               this.NextButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
               this.NextButton.ForeColor = System.Drawing.SystemColors.Control;
               this.NextButton.ImageResxNormal = "MENU_Next.png";
               this.NextButton.ImageResxPressed = "MENU_Next.png";
               this.NextButton.Location = new System.Drawing.Point(585, 0);
               this.NextButton.Name = "NextButton";
               this.NextButton.Size = new System.Drawing.Size(100, 26);
               this.NextButton.TabIndex = 1;
               this.NextButton.Text = "";
               this.NextButton.Click += new System.EventHandler(this.NextButtonClick);
         // 
         // BackButton
         // 
         this.BackButton.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
               this.BackButton.Dock = System.Windows.Forms.DockStyle.Left;
               this.BackButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
               this.BackButton.ForeColor = System.Drawing.SystemColors.Control;
               this.BackButton.ImageResxNormal = "MENU_Previous.png";
               this.BackButton.ImageResxPressed = "MENU_Previous.png";
               this.BackButton.Location = new System.Drawing.Point(0, 0);
               this.BackButton.Name = "BackButton";
               this.BackButton.Size = new System.Drawing.Size(100, 26);
               this.BackButton.TabIndex = 0;
               this.BackButton.Text = "";
               this.BackButton.Click += new System.EventHandler(this.BackButtonClick);
         // 
         // MenuPanel
         // 
         this.MenuPanel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
               this.MenuPanel.Dock = System.Windows.Forms.DockStyle.Fill;
               this.MenuPanel.Location = new System.Drawing.Point(0, 26);
               this.MenuPanel.Name = "MenuPanel";
               this.MenuPanel.Size = new System.Drawing.Size(685, 281);
         // 
         // MenuShortcutControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.Controls.Add(this.MenuPanel);
         this.Controls.Add(this.HeaderPanel);
         this.Name = "MenuShortcutControl";
         this.Size = new System.Drawing.Size(685, 307);
         this.HeaderPanel.ResumeLayout(false);
         this.ResumeLayout(false);

      }
      #endregion

      private System.Windows.Forms.Panel HeaderPanel;
      private TImageButton BackButton;
      private TImageButton NextButton;
      private System.Windows.Forms.Panel MenuPanel;
      private TLabel InfoLabel;
   }
}
