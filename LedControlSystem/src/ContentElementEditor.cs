/*
 * A Windows Forms panel that shows one LED content element and edits its text or option choice,
 * font face, size, colour, bold/italic/underline/strikeout flags, rectangle size and position.
 * Refresh copies the element into the controls while isLoadParam is raised. The control handlers
 * then write each change straight back into that same element and raise UpdateParam so the owner
 * can redraw. Dragging on the picture box moves the element: MouseDown snapshots the cursor and
 * element locations, MouseMove recomputes the position from them, and MouseUp ends the drag. Load
 * fills the font list once and wires the size boxes' LostFocus handlers.
 */
using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using LedControl;

namespace LedControlSystem
{
	/// <summary>
	/// Editing panel bound to one LedContentElement at a time. Refresh must run before any handler
	/// fires, because every handler writes straight into nowElement.
	/// </summary>
	public class ContentElementEditor : System.Windows.Forms.UserControl
	{
		#region Events
		/// <summary>
		/// Almost every edit raises this event with the panel as sender, so the owning page has to
		/// subscribe before the panel is used.
		/// </summary>
		public event LedControl.LedContentEvent UpdateParam;
		#endregion

		#region 实例变量

		/// <summary>
		/// Shared by every handler and by MoveElement. Refresh assigns the caller's object here, so
		/// every edit lands on that object.
		/// </summary>
		private LedControl.LedContentElement nowElement=null;
		/// <summary>
		/// True only while Refresh copies the element into the controls. Other code can read it
		/// through IsLoadParam.
		/// </summary>
		private bool isLoadParam=false;
		/// <summary>
		/// Linked elements that move with nowElement when the combine-move box is checked. It is
		/// null after the single-element Refresh.
		/// </summary>
		LedControl.LedContentElement[] elementList;
        /// <summary>
        /// Each entry is the location of elementList at the same index, captured at mouse-down. The
        /// length always matches elementList.
        /// </summary>
        System.Drawing.Point[] elementListPosition;
        /// <summary>
        /// Screen cursor position at the last mouse-down on the picture box.
        /// </summary>
        System.Drawing.Point oldPosition;
        /// <summary>
        /// Location of nowElement at that same mouse-down, the base that MoveElement adds offsets
        /// to.
        /// </summary>
        System.Drawing.Point oldElementPosition;
        /// <summary>
        /// Set by MouseDown on the picture box and cleared by MouseUp on the picture box or the
        /// panel. MoveElement does nothing while it is false.
        /// </summary>
        bool isMoving =false ;
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox elementEditorpictureBox2;
		private System.Windows.Forms.ComboBox colorElementEditorcomboBox3;
		private System.Windows.Forms.Button strickeoutElementEditorbutton4;
		private System.Windows.Forms.Button underlineElementEditorbutton3;
		private System.Windows.Forms.Button italicElementEditorbutton2;
		private System.Windows.Forms.Button boldElementEditorbutton1;
		private System.Windows.Forms.ComboBox sizeElementEditorboBox2;
		private System.Windows.Forms.Label elementEditoralbel2;
		private System.Windows.Forms.ComboBox fontelEmentEditorcomboBox1;
		private System.Windows.Forms.Label elementEditorlabel1;
		private System.Windows.Forms.TextBox elementEditortextBoxContent;
		private System.Windows.Forms.ComboBox elementEditorcomboBoxContent;
		private System.Windows.Forms.Button elementEditorbuttonOK;
		private System.Windows.Forms.Label elementEditorLabelWdith;
		private System.Windows.Forms.Label elementEditorLabelHeigth;
		private System.Windows.Forms.NumericUpDown elementEditorWidth;
		private System.Windows.Forms.NumericUpDown elementEditorHeigth;
		private System.Windows.Forms.CheckBox elementCombineMoveCheckBox;
		private System.Windows.Forms.Label elementPositionX;
		private System.Windows.Forms.Label elementPositionY;

        #endregion

        #region 属性

		/// <summary>
		/// The setter lets outside code raise the flag too, which silences the TextChanged and
		/// ValueChanged handlers that test it.
		/// </summary>
		public bool IsLoadParam
		{
			get{return isLoadParam;}
			set{isLoadParam=value;}
		}
		#endregion

		private System.Windows.Forms.CheckBox elementAllowAbbCheckBox;

		public ContentElementEditor()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary>
		/// pElementList must not be null, since its Length is read. Its length fixes the size of
		/// the snapshot array that MouseDown fills.
		/// </summary>
		public bool Refresh(LedControl.LedContentElement pElement,LedControl.LedContentElement[] pElementList)
		{
		    // This has to run first: the single-element overload clears elementList and
		    // elementListPosition, so assigning them before it would lose them.
		    Refresh(pElement);
            elementListPosition = new Point[pElementList.Length];
		    elementList = pElementList;  
		    // Shown but left unchecked, because the overload above has just cleared Checked.
		    elementCombineMoveCheckBox.Visible =true;
            return true;
		}
		public bool Refresh(LedControl.LedContentElement pElement)
		{
            // These four lines reset the linked-move state, so a list from an earlier element is
            // never reused for this one.
            elementCombineMoveCheckBox.Visible =false ;
            elementCombineMoveCheckBox.Checked=false ;
		    elementList =null ;
		    elementListPosition=null ;
			// Raised before any control is touched, so the TextChanged and ValueChanged handlers
			// that check it skip the assignments below.
			isLoadParam=true;
			nowElement=pElement;
			// The abbreviation box shows only for elements that allow it. Its CheckedChanged
			// handler skips changes made while the box lacks focus, so setting Checked here does
			// not write back.
			if (nowElement.AllowAbb)
			{
				elementAllowAbbCheckBox.Visible = true;
				elementAllowAbbCheckBox.Checked = nowElement.IsAbb;

			}
			else
			{
				elementAllowAbbCheckBox.Visible = false;
			}
			// The position labels are shown as text only; they are updated again on every drag
			// step.
			elementPositionX.Text="X:"+pElement.X;
			elementPositionY.Text="Y:"+pElement.Y;
			// Both content inputs are only disabled here and their visibility is left alone, so
			// whichever one was shown for the previous element stays visible but greyed.
			if(nowElement.NoText)
			{
				elementEditorcomboBoxContent.Enabled=false;
				elementEditortextBoxContent.Enabled=false;				
			}
			else if(nowElement.Options.Trim().Length>0)
			{
				// Cleared first so that options from a previously edited element do not pile up in
				// the list.
				elementEditorcomboBoxContent.Items.Clear();
                // Options is a '|'-separated list. For example "A|B|C" gives three items, and
                // OptionsIndex picks one of them.
                string[] strs = nowElement.Options.Split('|');
				foreach(string s in strs)
				{
					elementEditorcomboBoxContent.Items.Add(s);
				}
				// OptionsIndex must be a valid index into the split list, or setting SelectedIndex
				// throws.
				elementEditorcomboBoxContent.SelectedIndex=nowElement.OptionsIndex;
				// The text box and this combo sit at nearly the same spot, so one is brought
				// forward and the other hidden.
				elementEditorcomboBoxContent.BringToFront();
				elementEditorcomboBoxContent.Visible=true;
				elementEditorcomboBoxContent.Enabled=true;
				elementEditortextBoxContent.Visible =false;
				
			}				
			else
			{
				// Setting Text fires TextChanged, but that handler returns early while isLoadParam
				// is true.
				elementEditortextBoxContent.Text=nowElement.Content;
                elementEditortextBoxContent.BringToFront();
				elementEditortextBoxContent.Visible=true;
				elementEditortextBoxContent.Enabled=true;
				elementEditorcomboBoxContent.Visible=false;
			}
			// Color.Name is "Red", "Green" or "Yellow" only for those named colours. Any other
			// colour, including ARGB-built ones, leaves the previous selection in the combo.
			switch(nowElement.Color.Name)
			{
				case "Red":
					// These indices must match the swatch order in the DrawItem handler and the
					// mapping in the colour SelectedIndexChanged handler.
					colorElementEditorcomboBox3.SelectedIndex=0;
					break;
				case "Green":
					colorElementEditorcomboBox3.SelectedIndex=1;
					break;
				case "Yellow":
					colorElementEditorcomboBox3.SelectedIndex=2;
					break;
				default:
					break;
			}
			// Each style button uses LightBlue for on and the panel's own back colour for off, the
			// same scheme the toggle handlers use.
			if(nowElement.Font_Italic)
				italicElementEditorbutton2.BackColor=System.Drawing.Color.LightBlue;
			else
				italicElementEditorbutton2.BackColor=this.BackColor;
			if(nowElement.Font_Bold)
				boldElementEditorbutton1.BackColor=System.Drawing.Color.LightBlue;
			else
				boldElementEditorbutton1.BackColor=this.BackColor;
			if(nowElement.Font_Underline)
				underlineElementEditorbutton3.BackColor=System.Drawing.Color.LightBlue;
			else
				underlineElementEditorbutton3.BackColor=this.BackColor;
			if(nowElement.Font_Strikeout)
				strickeoutElementEditorbutton4.BackColor=System.Drawing.Color.LightBlue;
			else
				strickeoutElementEditorbutton4.BackColor=this.BackColor;

			// The combo accepts typed text, so a face name that is not in the list is still shown
			// as is.
			fontelEmentEditorcomboBox1.Text=nowElement.Font_Name;// 对应 外接LED特殊字体 问题
			// The size combo's TextChanged handler ignores this assignment while the combo lacks
			// focus.
			sizeElementEditorboBox2.Text=Convert.ToString(nowElement.Font_Size);
			if (nowElement.HasRectang)
			{
				elementEditorWidth.Enabled =true ;
				// NumericUpDown throws if RecWidth or RecHeigth is outside 0..10000, the range set
				// in InitializeComponent.
				elementEditorWidth.Value =nowElement.RecWidth ;
				elementEditorHeigth.Enabled =true ;
				elementEditorHeigth.Value =nowElement.RecHeigth ;
			}
			else
			{
				// Zero is written while isLoadParam is set, so the ValueChanged handlers do not
				// copy it back into the element.
				elementEditorWidth.Enabled =false ;
				elementEditorWidth.Value =0;
				elementEditorHeigth.Enabled =false ;
				elementEditorHeigth.Value =0 ;

			}
            // Shows the panel and raises it above its siblings, so a hidden editor reappears on
            // each Refresh.
            this.Show();
            this.BringToFront();
			// Cleared only after every control is set, so all the assignments above stay covered.
			isLoadParam=false;
			return true;
		}
		private void elementEditorpictureBox1_Click(object sender, System.EventArgs e)
		{
			// Clicking nudges the element up by 1 unit, or by 10 units with Ctrl held.
			if(IsPressCtrl())
				nowElement.Y=nowElement.Y-10;
			else
				nowElement.Y=nowElement.Y-1;
		}

		/// <summary>
		/// Reads Control.ModifierKeys when it is called, not from an event. The bit test means Ctrl
		/// combined with Shift or Alt also counts.
		/// </summary>
		public static bool IsPressCtrl()
		{
            Keys keys = Control.ModifierKeys;
			if((keys & Keys.Control)==Keys.Control)
				return true;
			else
				return false;
		}
		/// <summary>
		/// This is the handler wired to the picture box's Click event. It is empty, so a click
		/// there changes nothing beyond what the mouse-down and mouse-up handlers do.
		/// </summary>
		private void elementEditorpictureBox2_Click(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Position is rebuilt from the mouse-down snapshot on every move rather than added step by
		/// step, so repeated MouseMove events do not pile up.
		/// </summary>
		private void MoveElement()
		{
            // l and t become the horizontal and vertical offsets, in element units, from the
            // mouse-down snapshot.
            int l = 0;
            int t = 0;
		    if (isMoving)
		    {
		        // Both this and oldPosition are screen coordinates, so the offset holds even when
		        // the cursor leaves the picture box.
		        Point mp = System.Windows.Forms.Cursor.Position;
                l= mp.X - oldPosition.X;
                t = mp.Y - oldPosition.Y;
                // Screen pixels map to half a unit, truncated toward zero. For example, 7 px right
                // gives +3, and -7 px gives -3.
                l = l/2;
                t = t/2 ;
		         // With Ctrl held, the move becomes a single unit step along the axis with the
		         // larger offset. Equal offsets count as vertical; no offset gives no step.
		         if ( IsPressCtrl())
		        {
                    if(Math.Abs(l)>Math.Abs(t))
                    {
                        if(l>0)
                            l=1;
                        else
                            l =-1;
		                t=0;
		            }    
		            else
                    {
                        l = 0;
                      if(t>0)
                          t=1;
                      else if(t<0)
                          t=-1;
                    }

		        }
		        // Example: with a snapshot X of 10 and the mouse 30 px to the left, l is -15, X
		        // would be -5, so it is pinned at 0 and the linked elements keep their X.
		        nowElement.X = oldElementPosition.X + l;
		        // When the element would go below 0 it is pinned at 0, and the linked elements are
		        // not moved on that axis.
		        if (nowElement.X < 0) nowElement.X = 0;
                else if (elementCombineMoveCheckBox.Checked)
		        {
		            // Each linked element gets its own snapshot plus the same offset, so their
		            // layout relative to each other is kept. This needs elementList whenever the
		            // box is checked, which only the two-argument Refresh supplies.
		            for (int i = 0; i < elementList.Length; i++)
		            {
		                elementList[i].X = elementListPosition[i].X + l;
		            }
		        }
		        nowElement.Y = oldElementPosition.Y + t;
		        if (nowElement.Y < 0) nowElement.Y = 0;
                else if (elementCombineMoveCheckBox.Checked)
		        {
		            for (int i = 0; i < elementList.Length; i++)
		            {
		                elementList[i].Y = elementListPosition[i].Y + t;
		            }
		        }
                // The labels follow the drag live, while UpdateParam is raised only when the mouse
                // is released on the picture box.
                elementPositionX.Text = "X:" + nowElement.X.ToString();
		        elementPositionY.Text = "Y:" + nowElement.Y.ToString();
		    }
        }

        private void elementEditorbuttonOK_Click(object sender, System.EventArgs e)
		{
			// OK asks for UpdateShow, while every other edit sends UpdateFontSet.
			UpdateParam(LedControl.LedContentEventType.UpdateShow,this);//通知主设置页面更新当前页显示
		}

		/// <summary>
		/// Items are painted as colour swatches, so their text is never shown. Indices 0/1/2 must
		/// stay Red/Green/Yellow, matching Refresh and the SelectedIndexChanged handler.
		/// </summary>
		private void elementEditorcomboBox3_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			Rectangle obj;
			obj=e.Bounds ;
			// The item index from DrawItemEventArgs can be -1 when nothing is selected. That still
			// passes the check below but matches no case, so only the focus rectangle is drawn.
			System.Windows.Forms.ComboBox comObj =(System.Windows.Forms.ComboBox)sender;
			if(e.Index<comObj.Items.Count)
			{
				e.Graphics.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				switch(e.Index)
				{
						case 0:
							// The swatch is inset 1 px at the top and bottom, which leaves a thin
							// gap between stacked items in the drop-down.
							e.Graphics.FillRectangle(System.Drawing.Brushes.Red,new System.Drawing.Rectangle(obj.X,obj.Y+1,obj.Width,obj.Height-2));

							break;
						case 1:
							e.Graphics.FillRectangle(System.Drawing.Brushes.Green,new System.Drawing.Rectangle(obj.X,obj.Y+1,obj.Width,obj.Height-2));
							break;
						case 2:
							e.Graphics.FillRectangle(System.Drawing.Brushes.Yellow,new System.Drawing.Rectangle(obj.X,obj.Y+1,obj.Width,obj.Height-2));
							break;
				}
				e.DrawFocusRectangle ();
			}

		}

		private void boldElementEditorbutton1_Click(object sender, System.EventArgs e)
		{
			// The flag is flipped, the button highlight is set to match, and then the owner is
			// notified. Italic, underline and strikeout follow the same pattern.
			if(nowElement.Font_Bold==true)
			{
				nowElement.Font_Bold=false;
				boldElementEditorbutton1.BackColor=this.BackColor;
			
			}
			else
			{
				nowElement.Font_Bold=true;
				boldElementEditorbutton1.BackColor=System.Drawing.Color.LightBlue;		
			}
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示
		}

		private void italicElementEditorbutton2_Click(object sender, System.EventArgs e)
		{
			if(nowElement.Font_Italic==true)
			{
				nowElement.Font_Italic=false;
				italicElementEditorbutton2.BackColor=this.BackColor;
			
			}
			else
			{
				nowElement.Font_Italic=true;
				italicElementEditorbutton2.BackColor=System.Drawing.Color.LightBlue;		
			}
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示
		}

		private void underlineElementEditorbutton3_Click(object sender, System.EventArgs e)
		{
			if(nowElement.Font_Underline==true)
			{
				nowElement.Font_Underline=false;
				underlineElementEditorbutton3.BackColor=this.BackColor;
			
			}
			else
			{
				nowElement.Font_Underline=true;
				underlineElementEditorbutton3.BackColor=System.Drawing.Color.LightBlue;		
			}
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示
		}

		private void strickeoutElementEditorbutton4_Click(object sender, System.EventArgs e)
		{
			if(nowElement.Font_Strikeout==true)
			{
				nowElement.Font_Strikeout=false;
				strickeoutElementEditorbutton4.BackColor=this.BackColor;
			
			}
			else
			{
				nowElement.Font_Strikeout=true;
				strickeoutElementEditorbutton4.BackColor=System.Drawing.Color.LightBlue;		
			}
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示
		}

		private void sizeElementEditorboBox2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// float.Parse is safe for the listed sizes. Typed text is handled by the TextChanged
			// handler instead.
			nowElement.Font_Size=float.Parse(sizeElementEditorboBox2.Text.Trim());
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示
		}

		private void colorElementEditorcomboBox3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Any index outside 0 to 2 leaves Color unchanged but still raises UpdateParam.
			switch(colorElementEditorcomboBox3.SelectedIndex)
			{
				case 0:
					nowElement.Color=System.Drawing.Color.Red;
					break;
				case 1:
					nowElement.Color=System.Drawing.Color.Green;
					break;
				case 2:
					nowElement.Color=System.Drawing.Color.Yellow;
					break;
				default:
					break;
			}
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示

		}

		/// <summary>
		/// Runs once, when the control first loads, so the font list is built only then and is not
		/// refreshed for fonts installed later.
		/// </summary>
		private void ContentElementEditor_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Lists the font families installed on the machine. An exception anywhere in the
				// loop, even after some names are added, falls through to the catch, which appends
				// the fixed list after them.
				InstalledFontCollection ifc = new InstalledFontCollection(); 				
				foreach (FontFamily ff in ifc.Families)
				{
					fontelEmentEditorcomboBox1.Items.Add(ff.Name);
					// Families whose first character is a CJK ideograph get an extra "@" entry,
					// the Windows vertical-writing form of that face.
					if(System.Text.RegularExpressions.Regex.IsMatch(ff.Name[0].ToString(),"[\u4e00-\u9fa5]+$") && ff.Name != "宋体-PUA")
					{
						fontelEmentEditorcomboBox1.Items.Add("@"+ff.Name);// 对应 外接LED特殊字体 问题迫不得已

					}
				}				
			}
			catch
			{
				// If the installed fonts cannot be listed, the fixed name list is used, again with
				// "@" forms added.
				for(int i=0;i<LedSystemConst.staticFontName.Length;i++)
				{
					// Each fixed name is added together with its "@" form, with no check for CJK
					// characters.
					fontelEmentEditorcomboBox1.Items.Add(LedSystemConst.staticFontName[i]);
					fontelEmentEditorcomboBox1.Items.Add("@"+LedSystemConst.staticFontName[i]);
				}
			}
			// LostFocus is not offered in the designer, so it is wired here. This writes the typed
			// value back even if ValueChanged has not fired yet.
			elementEditorWidth.LostFocus+= new System.EventHandler(elementEditorWidth_LostFocus);
			elementEditorHeigth.LostFocus +=new System.EventHandler(elementEditorHeigth_LostFocus);

		}

		/// <summary>
		/// Copies the value without raising UpdateParam; only ValueChanged notifies the owner.
		/// </summary>
		private void elementEditorHeigth_LostFocus(object sender, System.EventArgs e)
		{
			NumericUpDown ud =(NumericUpDown ) sender ;
			// The decimal is cast to Int32. With the control's default of zero decimal places, the
			// value is a whole number in the 0 to 10000 range.
			nowElement.RecHeigth =(System.Int32) ud.Value ;
		}

		private void elementEditorWidth_LostFocus(object sender, System.EventArgs e)
		{
			NumericUpDown ud =(NumericUpDown ) sender ;
			nowElement.RecWidth =(System.Int32) ud.Value ;
		}
		//切换字体
		private void fontelEmentEditorcomboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Text is read rather than SelectedItem, so the "@" forms are stored with their
			// prefix.
			nowElement.Font_Name=fontelEmentEditorcomboBox1.Text;
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示

		}

		private void elementEditortextBoxContent_TextChanged(object sender, System.EventArgs e)
		{
			if (isLoadParam) return;
			// The text is trimmed before it is stored, so leading and trailing spaces typed in the
			// box never reach Content.
			nowElement.Content=elementEditortextBoxContent.Text.Trim();
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示

		}

		private void elementEditorcomboBoxContent_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			 
			// OptionsIndex and Content are updated together, so the stored text always matches the
			// chosen index. Refresh's SelectedIndex assignment also runs this handler whenever the
			// index changes.
			nowElement.OptionsIndex=elementEditorcomboBoxContent.SelectedIndex;
			nowElement.Content=elementEditorcomboBoxContent.Text;
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示

		}

		private void showElementEditorIsShowcheckBox1_CheckedChanged(object sender, System.EventArgs e)
		{
		}

        //鼠标拖动，控制位置
        private void elementEditorpictureBox2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only a mouse-up on the picture box ends a drag with a redraw. A mouse-up on the
			// panel just stops the drag.
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示
			// Cleared after the notification, so the owner sees the element at its final dragged
			// position.
			isMoving =false;
		}

		/// <summary>
		/// Releasing the mouse over the panel outside the picture box only ends the drag, without
		/// notifying the owner.
		/// </summary>
		private void ContentElementEditor_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			isMoving = false;
		}

		private void elementEditorpictureBox2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// MoveElement checks isMoving itself, so plain hovering without a prior mouse-down
			// does nothing.
			MoveElement ();
		}

		private void elementEditorpictureBox2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		    // The cursor and element positions are snapshotted here. MoveElement measures
		    // everything against them.
		    oldPosition =Cursor.Position ;
            // Location supplies both coordinates as a Point, which MoveElement adds the offsets
            // to.
            oldElementPosition = nowElement.Location;
		    isMoving=true ;

		    // The list is present only when Refresh was given linked elements.
		    if (elementListPosition != null)
		    {
		        for (int i = 0; i < elementListPosition.Length; i++)
		        {
                    // Snapshots are taken again on every mouse-down, so each drag starts from the
                    // linked elements' current places.
                    elementListPosition[i] =elementList[i].Location;
		        }
		        
		    }
		}

		private void elementEditorpictureBox2_MouseHover(object sender, System.EventArgs e)
		{
		}
		
		private void elementEditorpictureBox2_MouseEnter(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// A click on the spin control copies the current value without notifying the owner;
		/// ValueChanged does the notifying.
		/// </summary>
		private void elementEditorWidth_Click(object sender, System.EventArgs e)
		{
			NumericUpDown ud =(NumericUpDown ) sender ;
			nowElement.RecWidth =(System.Int32) ud.Value ;
		}
		
		private void elementEditorHeigth_Click(object sender, System.EventArgs e)
		{
			NumericUpDown ud =(NumericUpDown ) sender ;
			nowElement.RecHeigth =(System.Int32) ud.Value ;
		}

        private void elementEditorWidth_ValueChanged(object sender, System.EventArgs e)
		{
			// Skipped while Refresh loads values, so loading an element never raises UpdateParam
			// from here.
			if (isLoadParam) return;
			NumericUpDown ud =(NumericUpDown ) sender ;
			nowElement.RecWidth =(System.Int32) ud.Value ;
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示

		}

		private void elementEditorHeigth_ValueChanged(object sender, System.EventArgs e)
		{
			// Same guard as the width handler, for the height.
			if (isLoadParam) return;
			NumericUpDown ud =(NumericUpDown ) sender ;
			nowElement.RecHeigth =(System.Int32) ud.Value ;
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示

		}

		private void elementAllowAbbCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBox check = (CheckBox)sender;
			// This ignores changes not made by the user, such as Refresh setting Checked.
			if (!check.Focused) return;
			// Only reached for user clicks; the checkbox is visible only for elements with
			// AllowAbb set.
			nowElement.IsAbb = check.Checked;
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示
		}

		private void sizeElementEditorboBox2_TextChanged(object sender, System.EventArgs e)
		{
			// Programmatic text changes, from Refresh or a list selection, are skipped. The
			// selection path is handled by SelectedIndexChanged.
			if (!sizeElementEditorboBox2.Focused) return;
			float size;
			// Partial or invalid input, such as an empty box or "1.", leaves the size unchanged
			// until it parses.
			if (!float.TryParse(sizeElementEditorboBox2.Text.Trim(), out size)) return;
			// A typed size is applied on every keystroke that parses. For example, typing "12"
			// applies 1 and then 12.
			nowElement.Font_Size=size;
			UpdateParam(LedControl.LedContentEventType.UpdateFontSet,this);//通知主设置页面更新当前页显示

		}		

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container, if one exists, before the base class
			// releases the child controls.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout. Only the picture box and the panel get mouse handlers, so a drag
		/// must start on the picture box. The colour combo is owner-drawn as a drop-down list with
		/// three entries.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentElementEditor));
			this.elementEditorpictureBox2 = new System.Windows.Forms.PictureBox();
			this.colorElementEditorcomboBox3 = new System.Windows.Forms.ComboBox();
			this.strickeoutElementEditorbutton4 = new System.Windows.Forms.Button();
			this.underlineElementEditorbutton3 = new System.Windows.Forms.Button();
			this.italicElementEditorbutton2 = new System.Windows.Forms.Button();
			this.boldElementEditorbutton1 = new System.Windows.Forms.Button();
			this.sizeElementEditorboBox2 = new System.Windows.Forms.ComboBox();
			this.elementEditoralbel2 = new System.Windows.Forms.Label();
			this.fontelEmentEditorcomboBox1 = new System.Windows.Forms.ComboBox();
			this.elementEditorlabel1 = new System.Windows.Forms.Label();
			this.elementEditortextBoxContent = new System.Windows.Forms.TextBox();
			this.elementEditorcomboBoxContent = new System.Windows.Forms.ComboBox();
			this.elementEditorbuttonOK = new System.Windows.Forms.Button();
			this.elementEditorLabelWdith = new System.Windows.Forms.Label();
			this.elementEditorLabelHeigth = new System.Windows.Forms.Label();
			this.elementEditorWidth = new System.Windows.Forms.NumericUpDown();
			this.elementEditorHeigth = new System.Windows.Forms.NumericUpDown();
			this.elementCombineMoveCheckBox = new System.Windows.Forms.CheckBox();
			this.elementPositionX = new System.Windows.Forms.Label();
			this.elementPositionY = new System.Windows.Forms.Label();
			this.elementAllowAbbCheckBox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.elementEditorpictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.elementEditorWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.elementEditorHeigth)).BeginInit();
			this.SuspendLayout();
			// 
			// elementEditorpictureBox2
			// 
			this.elementEditorpictureBox2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.elementEditorpictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("elementEditorpictureBox2.Image")));
			this.elementEditorpictureBox2.Location = new System.Drawing.Point(0, 0);
			this.elementEditorpictureBox2.Name = "elementEditorpictureBox2";
			this.elementEditorpictureBox2.Size = new System.Drawing.Size(139, 98);
			this.elementEditorpictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.elementEditorpictureBox2.TabIndex = 1;
			this.elementEditorpictureBox2.TabStop = false;
			this.elementEditorpictureBox2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elementEditorpictureBox2_MouseMove);
			this.elementEditorpictureBox2.Click += new System.EventHandler(this.elementEditorpictureBox2_Click);
			this.elementEditorpictureBox2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elementEditorpictureBox2_MouseDown);
			this.elementEditorpictureBox2.MouseHover += new System.EventHandler(this.elementEditorpictureBox2_MouseHover);
			this.elementEditorpictureBox2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.elementEditorpictureBox2_MouseUp);
			this.elementEditorpictureBox2.MouseEnter += new System.EventHandler(this.elementEditorpictureBox2_MouseEnter);
			// 
			// colorElementEditorcomboBox3
			// 
			this.colorElementEditorcomboBox3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.colorElementEditorcomboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.colorElementEditorcomboBox3.FormattingEnabled = true;
			this.colorElementEditorcomboBox3.Items.AddRange(new object[] {
			"123",
			"456",
			"789"});
			this.colorElementEditorcomboBox3.Location = new System.Drawing.Point(315, 31);
			this.colorElementEditorcomboBox3.Name = "colorElementEditorcomboBox3";
			this.colorElementEditorcomboBox3.Size = new System.Drawing.Size(45, 22);
			this.colorElementEditorcomboBox3.TabIndex = 17;
			this.colorElementEditorcomboBox3.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.elementEditorcomboBox3_DrawItem);
			this.colorElementEditorcomboBox3.SelectedIndexChanged += new System.EventHandler(this.colorElementEditorcomboBox3_SelectedIndexChanged);
			// 
			// strickeoutElementEditorbutton4
			// 
			this.strickeoutElementEditorbutton4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.strickeoutElementEditorbutton4.Location = new System.Drawing.Point(289, 29);
			this.strickeoutElementEditorbutton4.Name = "strickeoutElementEditorbutton4";
			this.strickeoutElementEditorbutton4.Size = new System.Drawing.Size(22, 23);
			this.strickeoutElementEditorbutton4.TabIndex = 16;
			this.strickeoutElementEditorbutton4.Text = "S";
			this.strickeoutElementEditorbutton4.UseVisualStyleBackColor = true;
			this.strickeoutElementEditorbutton4.Click += new System.EventHandler(this.strickeoutElementEditorbutton4_Click);
			// 
			// underlineElementEditorbutton3
			// 
			this.underlineElementEditorbutton3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.underlineElementEditorbutton3.Location = new System.Drawing.Point(262, 29);
			this.underlineElementEditorbutton3.Name = "underlineElementEditorbutton3";
			this.underlineElementEditorbutton3.Size = new System.Drawing.Size(22, 23);
			this.underlineElementEditorbutton3.TabIndex = 15;
			this.underlineElementEditorbutton3.Text = "U";
			this.underlineElementEditorbutton3.UseVisualStyleBackColor = true;
			this.underlineElementEditorbutton3.Click += new System.EventHandler(this.underlineElementEditorbutton3_Click);
			// 
			// italicElementEditorbutton2
			// 
			this.italicElementEditorbutton2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.italicElementEditorbutton2.Location = new System.Drawing.Point(235, 29);
			this.italicElementEditorbutton2.Name = "italicElementEditorbutton2";
			this.italicElementEditorbutton2.Size = new System.Drawing.Size(22, 23);
			this.italicElementEditorbutton2.TabIndex = 14;
			this.italicElementEditorbutton2.Text = "I";
			this.italicElementEditorbutton2.UseVisualStyleBackColor = true;
			this.italicElementEditorbutton2.Click += new System.EventHandler(this.italicElementEditorbutton2_Click);
			// 
			// boldElementEditorbutton1
			// 
			this.boldElementEditorbutton1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.boldElementEditorbutton1.Location = new System.Drawing.Point(208, 29);
			this.boldElementEditorbutton1.Name = "boldElementEditorbutton1";
			this.boldElementEditorbutton1.Size = new System.Drawing.Size(22, 23);
			this.boldElementEditorbutton1.TabIndex = 13;
			this.boldElementEditorbutton1.Text = "B";
			this.boldElementEditorbutton1.UseVisualStyleBackColor = true;
			this.boldElementEditorbutton1.Click += new System.EventHandler(this.boldElementEditorbutton1_Click);
			// 
			// sizeElementEditorboBox2
			// 
			this.sizeElementEditorboBox2.FormattingEnabled = true;
			this.sizeElementEditorboBox2.Items.AddRange(new object[] {
			"8",
			"9",
			"10",
			"11",
			"12",
			"14",
			"16",
			"18",
			"20",
			"22",
			"24",
			"26",
			"28",
			"30",
			"32",
			"34",
			"36",
			"38",
			"40",
			"42",
			"45",
			"46",
			"48",
			"50",
			"52",
			"54",
			"56",
			"58",
			"60",
			"62",
			"64",
			"66",
			"68",
			"70",
			"72",
			"80",
			"90",
			"100",
			"110",
			"120",
			"130",
			"140",
			"150",
			"160",
			"170",
			"180",
			"190",
			"200"});
			this.sizeElementEditorboBox2.Location = new System.Drawing.Point(310, 3);
			this.sizeElementEditorboBox2.Name = "sizeElementEditorboBox2";
			this.sizeElementEditorboBox2.Size = new System.Drawing.Size(54, 20);
			this.sizeElementEditorboBox2.TabIndex = 12;
			this.sizeElementEditorboBox2.SelectedIndexChanged += new System.EventHandler(this.sizeElementEditorboBox2_SelectedIndexChanged);
			this.sizeElementEditorboBox2.TextChanged += new System.EventHandler(this.sizeElementEditorboBox2_TextChanged);
			// 
			// elementEditoralbel2
			// 
			this.elementEditoralbel2.AutoSize = true;
			this.elementEditoralbel2.Location = new System.Drawing.Point(258, 7);
			this.elementEditoralbel2.Name = "elementEditoralbel2";
			this.elementEditoralbel2.Size = new System.Drawing.Size(29, 12);
			this.elementEditoralbel2.TabIndex = 11;
			this.elementEditoralbel2.Text = "大小";
			// 
			// fontelEmentEditorcomboBox1
			// 
			this.fontelEmentEditorcomboBox1.FormattingEnabled = true;
			this.fontelEmentEditorcomboBox1.Location = new System.Drawing.Point(183, 3);
			this.fontelEmentEditorcomboBox1.Name = "fontelEmentEditorcomboBox1";
			this.fontelEmentEditorcomboBox1.Size = new System.Drawing.Size(71, 20);
			this.fontelEmentEditorcomboBox1.TabIndex = 10;
			this.fontelEmentEditorcomboBox1.SelectedIndexChanged += new System.EventHandler(this.fontelEmentEditorcomboBox1_SelectedIndexChanged);
			// 
			// elementEditorlabel1
			// 
			this.elementEditorlabel1.AutoSize = true;
			this.elementEditorlabel1.Location = new System.Drawing.Point(149, 7);
			this.elementEditorlabel1.Name = "elementEditorlabel1";
			this.elementEditorlabel1.Size = new System.Drawing.Size(29, 12);
			this.elementEditorlabel1.TabIndex = 9;
			this.elementEditorlabel1.Text = "字体";
			// 
			// elementEditortextBoxContent
			// 
			this.elementEditortextBoxContent.Location = new System.Drawing.Point(208, 72);
			this.elementEditortextBoxContent.Name = "elementEditortextBoxContent";
			this.elementEditortextBoxContent.Size = new System.Drawing.Size(193, 21);
			this.elementEditortextBoxContent.TabIndex = 19;
			this.elementEditortextBoxContent.TextChanged += new System.EventHandler(this.elementEditortextBoxContent_TextChanged);
			// 
			// elementEditorcomboBoxContent
			// 
			this.elementEditorcomboBoxContent.FormattingEnabled = true;
			this.elementEditorcomboBoxContent.Location = new System.Drawing.Point(208, 71);
			this.elementEditorcomboBoxContent.Name = "elementEditorcomboBoxContent";
			this.elementEditorcomboBoxContent.Size = new System.Drawing.Size(193, 20);
			this.elementEditorcomboBoxContent.TabIndex = 20;
			this.elementEditorcomboBoxContent.SelectedIndexChanged += new System.EventHandler(this.elementEditorcomboBoxContent_SelectedIndexChanged);
			// 
			// elementEditorbuttonOK
			// 
			this.elementEditorbuttonOK.Location = new System.Drawing.Point(402, 72);
			this.elementEditorbuttonOK.Name = "elementEditorbuttonOK";
			this.elementEditorbuttonOK.Size = new System.Drawing.Size(57, 23);
			this.elementEditorbuttonOK.TabIndex = 21;
			this.elementEditorbuttonOK.Text = "确定";
			this.elementEditorbuttonOK.UseVisualStyleBackColor = true;
			this.elementEditorbuttonOK.Click += new System.EventHandler(this.elementEditorbuttonOK_Click);
			// 
			// elementEditorLabelWdith
			// 
			this.elementEditorLabelWdith.AutoSize = true;
			this.elementEditorLabelWdith.Location = new System.Drawing.Point(369, 7);
			this.elementEditorLabelWdith.Name = "elementEditorLabelWdith";
			this.elementEditorLabelWdith.Size = new System.Drawing.Size(29, 12);
			this.elementEditorLabelWdith.TabIndex = 22;
			this.elementEditorLabelWdith.Text = "宽度";
			// 
			// elementEditorLabelHeigth
			// 
			this.elementEditorLabelHeigth.AutoSize = true;
			this.elementEditorLabelHeigth.Location = new System.Drawing.Point(369, 36);
			this.elementEditorLabelHeigth.Name = "elementEditorLabelHeigth";
			this.elementEditorLabelHeigth.Size = new System.Drawing.Size(29, 12);
			this.elementEditorLabelHeigth.TabIndex = 23;
			this.elementEditorLabelHeigth.Text = "高度";
			// 
			// elementEditorWidth
			// 
			this.elementEditorWidth.Location = new System.Drawing.Point(410, 3);
			this.elementEditorWidth.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.elementEditorWidth.Name = "elementEditorWidth";
			this.elementEditorWidth.Size = new System.Drawing.Size(45, 21);
			this.elementEditorWidth.TabIndex = 24;
			this.elementEditorWidth.ValueChanged += new System.EventHandler(this.elementEditorWidth_ValueChanged);
			this.elementEditorWidth.Click += new System.EventHandler(this.elementEditorWidth_Click);
			// 
			// elementEditorHeigth
			// 
			this.elementEditorHeigth.Location = new System.Drawing.Point(410, 33);
			this.elementEditorHeigth.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.elementEditorHeigth.Name = "elementEditorHeigth";
			this.elementEditorHeigth.Size = new System.Drawing.Size(45, 21);
			this.elementEditorHeigth.TabIndex = 25;
			this.elementEditorHeigth.ValueChanged += new System.EventHandler(this.elementEditorHeigth_ValueChanged);
			this.elementEditorHeigth.Click += new System.EventHandler(this.elementEditorHeigth_Click);
			// 
			// elementCombineMoveCheckBox
			// 
			this.elementCombineMoveCheckBox.AutoSize = true;
			this.elementCombineMoveCheckBox.Location = new System.Drawing.Point(209, 56);
			this.elementCombineMoveCheckBox.Name = "elementCombineMoveCheckBox";
			this.elementCombineMoveCheckBox.Size = new System.Drawing.Size(48, 16);
			this.elementCombineMoveCheckBox.TabIndex = 26;
			this.elementCombineMoveCheckBox.Text = "联动";
			this.elementCombineMoveCheckBox.UseVisualStyleBackColor = true;
			// 
			// elementPositionX
			// 
			this.elementPositionX.AutoSize = true;
			this.elementPositionX.Location = new System.Drawing.Point(145, 62);
			this.elementPositionX.Name = "elementPositionX";
			this.elementPositionX.Size = new System.Drawing.Size(53, 12);
			this.elementPositionX.TabIndex = 27;
			this.elementPositionX.Text = "        ";
			// 
			// elementPositionY
			// 
			this.elementPositionY.AutoSize = true;
			this.elementPositionY.Location = new System.Drawing.Point(145, 78);
			this.elementPositionY.Name = "elementPositionY";
			this.elementPositionY.Size = new System.Drawing.Size(53, 12);
			this.elementPositionY.TabIndex = 28;
			this.elementPositionY.Text = "        ";
			// 
			// elementAllowAbbCheckBox
			// 
			this.elementAllowAbbCheckBox.AutoSize = true;
			this.elementAllowAbbCheckBox.Location = new System.Drawing.Point(263, 56);
			this.elementAllowAbbCheckBox.Name = "elementAllowAbbCheckBox";
			this.elementAllowAbbCheckBox.Size = new System.Drawing.Size(48, 16);
			this.elementAllowAbbCheckBox.TabIndex = 29;
			this.elementAllowAbbCheckBox.Text = "简写";
			this.elementAllowAbbCheckBox.UseVisualStyleBackColor = true;
			this.elementAllowAbbCheckBox.CheckedChanged += new System.EventHandler(this.elementAllowAbbCheckBox_CheckedChanged);
			// 
			// ContentElementEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Gray;
			this.Controls.Add(this.elementAllowAbbCheckBox);
			this.Controls.Add(this.elementPositionY);
			this.Controls.Add(this.elementPositionX);
			this.Controls.Add(this.elementCombineMoveCheckBox);
			this.Controls.Add(this.elementEditorHeigth);
			this.Controls.Add(this.elementEditorWidth);
			this.Controls.Add(this.elementEditorLabelHeigth);
			this.Controls.Add(this.elementEditorLabelWdith);
			this.Controls.Add(this.elementEditorbuttonOK);
			this.Controls.Add(this.colorElementEditorcomboBox3);
			this.Controls.Add(this.strickeoutElementEditorbutton4);
			this.Controls.Add(this.underlineElementEditorbutton3);
			this.Controls.Add(this.italicElementEditorbutton2);
			this.Controls.Add(this.boldElementEditorbutton1);
			this.Controls.Add(this.sizeElementEditorboBox2);
			this.Controls.Add(this.elementEditoralbel2);
			this.Controls.Add(this.fontelEmentEditorcomboBox1);
			this.Controls.Add(this.elementEditorlabel1);
			this.Controls.Add(this.elementEditorpictureBox2);
			this.Controls.Add(this.elementEditortextBoxContent);
			this.Controls.Add(this.elementEditorcomboBoxContent);
			this.Name = "ContentElementEditor";
			this.Size = new System.Drawing.Size(459, 98);
			this.Load += new System.EventHandler(this.ContentElementEditor_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ContentElementEditor_MouseUp);
			((System.ComponentModel.ISupportInitialize)(this.elementEditorpictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.elementEditorWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.elementEditorHeigth)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		
	}

}
