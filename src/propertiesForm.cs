/*
 * Builds a property editor window for any object by reflection. Each public method whose name
 * starts with "getProp" becomes a labelled row, and the control for that row is picked from the
 * return type and from whether a matching "getList" method exists. Edits go back through the
 * matching "setProp" method. setObject must run first: it fills the parallel lists components and
 * methodsREAD, which the save and reload methods then look up by index. Values are saved when a
 * combo box selection changes, when a text box loses focus, or when a custom field calls
 * RFieldChanged. RColorField is one of those custom fields: it edits a colour as hex text next to
 * a swatch.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

using SELTANIA.RReport;

namespace SELTANIA.RReportVB
{
    /// <summary>
    /// Implements RFieldListener so the custom field controls built in setObject can report edits
    /// through RFieldChanged.
    /// </summary>
    internal class propertiesForm:Form, RFieldListener
    {

		private Panel scrollPane = new Panel();
		private Panel buttonPanel = new Panel();
		private Button btnClose = new Button();
		Panel fieldsArea = new Panel();

		/// <summary>
		/// currentClass and currentObject are set together by setObject, and every getter and
		/// setter call in this class runs against them.
		/// </summary>
		Type currentClass;
		internal object currentObject = null;

		/// <summary>
		/// components and methodsREAD are appended together in setObject, so entry i of each
		/// belongs to the same row; saveComponent and reloadComponent rely on that pairing.
		/// </summary>
		Vector components = new Vector();
		Vector methodsREAD = new Vector();
		private Button btnApply = new Button();

		/// <summary>
		/// Pairs a property name (without the "getProp" prefix) with an area bitmask kept as a
		/// decimal string. setObject hides the property when the mask shares a bit with the area
		/// type. A mask built with ~ hides the row in every area except the flagged ones. A name
		/// not listed gets mask 0 and is always shown.
		/// </summary>
		readonly string[,] invisibleProperties =
						{ { "Group_by", "" + ~RArea.AREA_GROUP_DETAIL },
              { "Group_footer", "" + ~RArea.AREA_GROUP_DETAIL },
              { "Group_header", "" + ~RArea.AREA_GROUP_DETAIL },
              { "Group_page_header", "" + ~RArea.AREA_GROUP_DETAIL },
              { "Header_area", "" + ~(RArea.AREA_GROUP_DETAIL | RArea.AREA_DETAIL) },
              { "New_Page",
                "" + (RArea.AREA_PAGE_HEADER | RArea.AREA_PAGE_FOOTER | RArea.AREA_BACKGROUND) 
			  },
              { "Test_Repetitions",
                "" + (RArea.AREA_PAGE_HEADER | RArea.AREA_PAGE_FOOTER | RArea.AREA_GROUP_HEADER |
                      RArea.AREA_GROUP_FOOTER | RArea.AREA_BACKGROUND)
              },
              {
                "DB_list_tables",
                "" + (RArea.AREA_GROUP_HEADER | RArea.AREA_GROUP_FOOTER | RArea.AREA_BACKGROUND)
              },
              {
                "DB_sel_table",
                "" + (RArea.AREA_GROUP_HEADER | RArea.AREA_GROUP_FOOTER | RArea.AREA_BACKGROUND)
              },
              { "DB_super_area", "" + ~(RArea.AREA_GROUP_DETAIL | RArea.AREA_DETAIL) },
              { "DB_link_to", "" + ~(RArea.AREA_GROUP_DETAIL | RArea.AREA_DETAIL) },
              { "DB_link_from", "" + ~(RArea.AREA_GROUP_DETAIL | RArea.AREA_DETAIL) }
            };

		public propertiesForm()
		{
			// Hide close window button
			ControlBox = false;

			// Always on top
			TopMost = true;

			// Only the height of 40 matters, because docking to the bottom stretches the width to
			// the form.
			buttonPanel.Size = new Size(10, 40);

			btnClose.Click += btnClose_actionPerformed;
			btnClose.Size = new Size(70, 25);
			btnClose.Location = new Point(90, 5);
			btnClose.Text = "Close";

			scrollPane.BorderStyle = BorderStyle.Fixed3D;
			scrollPane.AutoScroll = true;

			Text = "Properties";

			btnApply.Click += btnApply_actionPerformed;
			btnApply.Text = "Refresh";
			btnApply.Size = new Size(70, 25);
			btnApply.Location = new Point(10, 5);

			buttonPanel.Controls.Add(btnApply);
			buttonPanel.Controls.Add(btnClose);


			// The height of fieldsArea is set at the end of setObject, and that height is what
			// makes the auto-scrolling panel show a scroll bar.
			fieldsArea.Location = new Point(0, 0);

			scrollPane.Controls.Add(fieldsArea);

			// WinForms docks controls in reverse order of addition, so adding this Fill panel
			// before the Bottom panel lets the button strip take its space first.
			scrollPane.Dock = DockStyle.Fill;
			Controls.Add(scrollPane);

			buttonPanel.Dock = DockStyle.Bottom;
			Controls.Add(buttonPanel);

			Location = new Point(100, 100);
			Size = new Size(300, 400);


			BackColor = Color.LightGray;
			scrollPane.BackColor = Color.LightGray;
		}

		/// <summary>
		/// Calls the parameterless getter m on currentObject and shows the result in control c. The
		/// branch is chosen by control type and, for combo boxes, by the upper-cased return type
		/// name. Any exception, including a null result reaching ToString, is written to the
		/// console and leaves the control as it was.
		/// </summary>
		void loadComponent(object c, MethodInfo m)
		{
			string returntype = m.ReturnType.Name.ToUpper();

			if (c is TextBox)
			{
				var textBox = (TextBox)c;
				try
				{
					var result = m.Invoke(currentObject, null);
					if (result is double)
					{
						var d = (double)result;
						// Rounds to three decimals, for example 3.14159 becomes 3142 and then
						// 3.142. The invariant culture always prints a '.' as the decimal
						// separator.
						d = Math.Round(d * 1000);
						result = d / 1000;

						textBox.Text = ((double)result).ToString(System.Globalization.NumberFormatInfo
						  .InvariantInfo);
					}
					else
					{
						textBox.Text = result.ToString();
					}

					// The value of the getPropName getter also becomes the window title.
					if (m.Name.CompareTo("getPropName") == 0)
						Text = "Properties of " + result;

				}
				catch (Exception e)
				{
					Console.WriteLine("Error reading " + m.Name + ": " + e.Message);
				}
			}

			if (c is RLargeTextField)
			{
				var ltField = (RLargeTextField)c;
				try
				{
					var result = m.Invoke(currentObject, null);
					ltField.setText(result.ToString());
				}
				catch (Exception e)
				{
					Console.WriteLine("Error reading " + m.Name + ": " + e.Message);
				}
			}

			// True selects index 0 and false selects index 1, matching the "Yes"/"No" order built
			// in setObject. Changing SelectedIndex raises SelectedIndexChanged, so combochanged
			// writes the value straight back through the setter.
			if (c is ComboBox && returntype.CompareTo("BOOLEAN") == 0)
			{
				var comboBox = (ComboBox)c;
				try
				{
					bool result = (bool)m.Invoke(currentObject, null);

					if (result) comboBox.SelectedIndex = 0;
					else comboBox.SelectedIndex = 1;
				}
				catch (Exception e)
				{
					Console.WriteLine("Error reading " + m.Name + ": " + e.Message);
				}
			}

			// An integer is used as a position in the list. For example, 2 selects the third item,
			// and a value outside 0..Count-1 leaves the selection unchanged.
			if (c is ComboBox && returntype.IndexOf("INT") >= 0)
			{
				var comboBox = (ComboBox)c;
				try
				{
					var result = m.Invoke(currentObject, null);
					var i = (int)result;

					if (i >= 0 && i < comboBox.Items.Count) comboBox.SelectedIndex = i;
				}
				catch (Exception e)
				{
					Console.WriteLine("Error reading " + m.Name + ": " + e.Message);
				}
			}

			if (c is ComboBox && returntype.CompareTo("STRING") == 0)
			{
				var comboBox = (ComboBox)c;
				try
				{
					var result = m.Invoke(currentObject, null);
					var s = (string)result;

					comboBox.SelectedItem = s;
				}
				catch (Exception e)
				{
					Console.WriteLine("Error reading " + m.Name + ": " + e.Message);
				}
			}

			if (c is RFontField)
			{
				var fontField = (RFontField)c;
				try
				{
					var result = m.Invoke(currentObject, null);
					fontField.setMyFont((Font)result);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error reading " + m.Name + ": " + e.Message);
				}
			}

			// A file field accepts either an RImageFile (shown by its URL location) or a FileInfo
			// (shown by its full path). A null value leaves the field unchanged.
			if (c is RFileField)
			{
				var fileField = (RFileField)c;
				try
				{
					var result = m.Invoke(currentObject, null);

					if (result != null)
					{
						if (result is RImageFile) fileField.setFile(((RImageFile)result).getUrlLocation());
						if (result is FileInfo) fileField.setFile(((FileInfo)result).FullName);
					}
				}
				catch (Exception e)
				{
					Console.WriteLine("Error reading " + m.Name + ": " + e.Message);
				}
			}

			if (c is RColorField)
			{
				var colorField = (RColorField)c;
				try
				{
					var result = m.Invoke(currentObject, null);
					colorField.setColor((Color)result);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error reading " + m.Name + ": " + e.Message);
				}
			}
		}

		/// <summary>
		/// Finds c by reference in components and saves it with the getter at the same index. A
		/// control that is not in the list is ignored.
		/// </summary>
		void saveComponent(object c)
		{
			for (var i = 0; i < components.size(); i++)
				if (components[i] == c)
				{
					saveComponent(c, (MethodInfo)methodsREAD[i]);
					break;
				}
		}

		/// <summary>
		/// Looks up the setter named "setProp" plus the getter name after its seven-character
		/// prefix, taking one parameter of the getter's return type. For example, getPropWidth
		/// returning Int32 maps to setPropWidth(Int32). If no setter exists, writeMethod stays null
		/// and each later Invoke fails and is logged as a write error.
		/// </summary>
		void saveComponent(object c, MethodInfo m)
		{
			string returntype = m.ReturnType.Name.ToUpper();

			MethodInfo writeMethod = null;
			Type[] argument_types = new Type[1];
			argument_types[0] = m.ReturnType;

			try
			{
				writeMethod = currentClass.GetMethod("setProp" + m.Name.Substring(7),
					argument_types);
			}
			catch (Exception e)
			{
				Console.WriteLine("Error setting property: " + e.Message);
				return;
			}

			if (c is TextBox)
			{
				var textBox = (TextBox)c;
				object[] arguments = new object[1];
				if (returntype.ToUpper().CompareTo("STRING") == 0)
					arguments[0] = textBox.Text;

				try
				{
					if (returntype.ToUpper().IndexOf("INT") >= 0)
						arguments[0] = Convert.ToInt32(textBox.Text);
					if (returntype.ToUpper().CompareTo("DOUBLE") == 0)
						arguments[0] = Util.ToDouble(textBox.Text);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error converting " + textBox.Text + ": " + e.Message);
					return;
				}

				try
				{
					writeMethod.Invoke(currentObject, arguments);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error writing " + m.Name + ": " + e.Message);
				}
			}

			if (c is RLargeTextField)
			{
				var ltField = (RLargeTextField)c;
				var arguments = new object[1];
				if (returntype.ToUpper().CompareTo("STRING") == 0)
					arguments[0] = ltField.getText();

				try
				{
					writeMethod.Invoke(currentObject, arguments);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error writing " + m.Name + ": " + e.Message);
				}
			}

			// Index 0 writes true; any other index, including -1 when nothing is selected, writes
			// false.
			if (c is ComboBox && returntype.ToUpper().CompareTo("BOOLEAN") == 0)
			{
				var comboBox = (ComboBox)c;
				var arguments = new object[1];
				if (comboBox.SelectedIndex == 0)
					arguments[0] = true;
				else
					arguments[0] = false;

				try
				{
					writeMethod.Invoke(currentObject, arguments);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error writing " + m.Name + ": " + e.Message);
				}
			}

			if (c is ComboBox && returntype.ToUpper().IndexOf("INT") >= 0)
			{
				var comboBox = (ComboBox)c;
				var arguments = new object[1];
				// SelectedIndex is -1 when nothing is selected, and that value is passed on as is.
				arguments[0] = comboBox.SelectedIndex;

				try
				{
					writeMethod.Invoke(currentObject, arguments);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error writing " + m.Name + ": " + e.Message);
				}
			}

			if (c is ComboBox && returntype.ToUpper().CompareTo("STRING") == 0)
			{
				var comboBox = (ComboBox)c;
				var arguments = new object[1];
				arguments[0] = comboBox.SelectedItem;

				try
				{
					writeMethod.Invoke(currentObject, arguments);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error writing " + m.Name + ": " + e.Message);
				}
			}

			if (c is RFontField)
			{
				var fontField = (RFontField)c;
				var arguments = new object[1];
				arguments[0] = fontField.getMyFont();
				try
				{
					writeMethod.Invoke(currentObject, arguments);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error writing " + m.Name + ": " + e.Message);
				}

			}

			if (c is RFileField)
			{
				var fileField = (RFileField)c;
				var arguments = new object[1];

				// An empty path writes null. Otherwise the path is wrapped in an RImageFile when
				// the return type is RImageFile, and in a FileInfo for any other type.
				arguments[0] = null;
				if (fileField.getFile().Length > 0)
					if (returntype.ToUpper().CompareTo("RIMAGEFILE") == 0)
						arguments[0] = new RImageFile(fileField.getFile());
					else
						arguments[0] = new FileInfo(fileField.getFile());
				try
				{
					writeMethod.Invoke(currentObject, arguments);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error writing " + m.Name + ": " + e.Message);
				}

			}

			if (c is RColorField)
			{
				var colorField = (RColorField)c;
				var arguments = new object[1];

				arguments[0] = colorField.getColor();
				try
				{
					writeMethod.Invoke(currentObject, arguments);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error writing " + m.Name + ": " + e.Message);
				}
			}

			// These two properties are read back after the write, so the control shows the value
			// the object actually kept.
			if (m.Name.CompareTo("getPropDB_Active") == 0) loadComponent(c, m);
			if (m.Name.CompareTo("getPropPDF_file") == 0) loadComponent(c, m);

		}

		/// <summary>
		/// Rebuilds every row for obj. It hides the properties that do not belong to the current
		/// area type, sorts the rest by name, and then creates and loads one editor control per row
		/// while stacking the rows vertically.
		/// </summary>
		public void setObject(object obj)
		{
			Type thisClass = obj.GetType();
			currentClass = thisClass;
			currentObject = obj;

			var fields = new Vector();

			int hiddenInAreas = 0;
			int areaType = 0; //Die folgenden Member sind je nach AREA_TYPE nicht sichtbar:

			// Only an RVAreaPanel gives a non-zero area type. For any other object areaType stays
			// 0, so the mask test passes and no property is hidden.
			if (obj is RVAreaPanel)
			{
				var va = (RVAreaPanel)obj;
				areaType = va.area.runtimeArea.getAreaType();
			}

			Text = "Properties";

			// The old controls are copied out before Clear so they can still be disposed after
			// removal. The two lists are cleared together to stay parallel.
			var oldControls = new Control[fieldsArea.Controls.Count];
			fieldsArea.Controls.CopyTo(oldControls, 0);
			fieldsArea.Controls.Clear();
			components.Clear();
			methodsREAD.Clear();
			foreach (var oldControl in oldControls) oldControl.Dispose();

			int y = 0;         //Aktuelle y-Position für ein Feld
			int lab_width = 130;  //Beschriftung Breite
			int lab_height = 20; //Beschriftung Hoehe


			var methods = thisClass.GetMethods();

			// Collects the public getProp methods through an insertion sort on property name. For
			// example, with "Height" and "Width" already held, "Color" is inserted at index 0.
			// Setting k to -1 marks an insert, and otherwise the method is appended. Equal names
			// never compare as smaller, so a later duplicate lands after the earlier one.
			for (var i = 0; i < methods.GetLength(0); i++)
			{
				var s = methods[i].Name;
				if (s.IndexOf("getProp") == 0)
				{
					var propName = s.Substring(7);

					hiddenInAreas = 0;

					for (var j = 0; j < invisibleProperties.GetLength(0); j++)
					{
						if (invisibleProperties[j, 0].CompareTo(propName) == 0)
						{
							// Parses the mask string back into an int.
							hiddenInAreas = Convert.ToInt32(invisibleProperties[j, 1]);
							break;
						}
					}

					if ((hiddenInAreas & areaType) == 0)
					{

						/* sort fields */

						int k;
						for (k = 0; k < fields.size(); k++)
						{

							var method = (MethodInfo)fields[k];
							var prop = method.Name.Substring(7);
							if (propName.CompareTo(prop) < 0)
							{

								fields.Insert(k, methods[i]);
								k = -1;
								break;
							}

						}

						if (k != -1) fields.addElement(methods[i]);
					}

				}
			}


			for (var k = 0; k < fields.size(); k++)
			{

				var method = (MethodInfo)fields[k];
				string s = method.Name;

				if (s.IndexOf("getProp") == 0)
				{
					string propName = s.Substring(7);

					// Only the first two underscores become spaces, so "DB_list_tables" reads "DB
					// list tables" and a third underscore would stay.
					string labelText = propName;
					int pos = labelText.IndexOf("_");
					if (pos >= 0) labelText = labelText.Substring(0, pos) + " " + labelText.Substring(pos + 1);
					pos = labelText.IndexOf("_");
					if (pos >= 0) labelText = labelText.Substring(0, pos) + " " + labelText.Substring(pos + 1);


					// The DB_sel_field and DB_list_fields rows are left out for an RVObject that
					// is not DB-aware. y does not advance for them, so no gap is left.
					bool noProp = false;
					if (propName.CompareTo("DB_sel_field") == 0) if (obj is RVObject)
							if (((RVObject)obj).getDBAware() == false) noProp = true;

					if (propName.CompareTo("DB_list_fields") == 0) if (obj is RVObject)
							if (((RVObject)obj).getDBAware() == false) noProp = true;

					if (!noProp)
					{

						var label = new Label();
						var dots = " ..............................";
						label.Text = labelText + dots;
						// Removes one dot at a time until the label's preferred width fits the
						// 130-pixel column.
						while (label.PreferredWidth > lab_width)
						{
							dots = dots.Substring(0, dots.Length - 1);
							label.Text = labelText + dots;
						}

						label.Location = new Point(5, y);
						label.Size = new Size(lab_width, lab_height);
						label.AutoSize = false;
						fieldsArea.Controls.Add(label);

						var returntype = method.ReturnType.Name;


						// An int or string property becomes a combo box when the class has a
						// parameterless "getList" method for it returning string[]; for example,
						// getPropAlign pairs with getListAlign. If that call fails, list is reset
						// and the row falls back to a text field.
						string[] list = null;
						if (returntype.ToUpper().IndexOf("INT") >= 0 || returntype.ToUpper().CompareTo("STRING") == 0)
						{
							MethodInfo lm = null;
							Type[] argument_types = new Type[0];
							object[] arguments = new object[0];

							try
							{
								lm = currentClass.GetMethod("getList" + propName, argument_types);
								if (lm != null) list = (string[])lm.Invoke(obj, arguments);
							}
							catch (Exception e)
							{
								Console.WriteLine(e.Message);
								list = null;
							}
						}


						if (list != null)
						{

							var comboBox = new ComboBox();
							comboBox.Location = new Point(5 + lab_width, y);
							comboBox.Size = new Size(lab_width, lab_height);
							comboBox.Name = propName;
							comboBox.SelectedIndexChanged += combochanged;
							fieldsArea.Controls.Add(comboBox);

							for (var i = 0; i < list.GetLength(0); i++)
							{
								comboBox.Items.Add(list[i]);
							}

							components.addElement(comboBox);
							methodsREAD.addElement(method);
							loadComponent(comboBox, method);
						}

						// Without a list, string, int and double values use a text field.
						// DB_sel_table gets an RLargeTextField that reports through RFieldChanged.
						// Every other name gets a TextBox that saves when it loses focus.
						if (list == null)
							if (returntype.ToUpper().CompareTo("STRING") == 0 ||
							  returntype.ToUpper().IndexOf("INT") >= 0 ||
							  returntype.ToUpper().CompareTo("DOUBLE") == 0)
							{

								Control textField = null;

								if (s.IndexOf("getPropDB_sel_table") == 0)
								{
									textField = new RLargeTextField(150);
									((RLargeTextField)textField).listener = this;
									textField.Name = propName;
								}
								else
								{
									textField = new TextBox();
									((TextBox)textField).LostFocus += lostfocus;
									textField.Name = propName;
									// The group header and footer rows are shown but cannot be
									// edited.
									if (propName.CompareTo("Group_header") == 0) textField.Enabled = false;
									if (propName.CompareTo("Group_footer") == 0) textField.Enabled = false;
								}

								textField.Location = new Point(5 + lab_width, y);
								textField.Size = new Size(lab_width, lab_height);
								fieldsArea.Controls.Add(textField);

								components.addElement(textField);
								methodsREAD.addElement(method);
								loadComponent(textField, method);

							}

						// The order "Yes" then "No" must match the index mapping in loadComponent
						// and saveComponent.
						if (returntype.ToUpper().CompareTo("BOOLEAN") == 0)
						{
							var comboBox = new ComboBox();
							comboBox.Location = new Point(5 + lab_width, y);
							comboBox.Size = new Size(lab_width, lab_height);
							comboBox.Name = propName;
							comboBox.SelectedIndexChanged += combochanged;
							fieldsArea.Controls.Add(comboBox);

							comboBox.Items.Add("Yes");
							comboBox.Items.Add("No");

							components.addElement(comboBox);
							methodsREAD.addElement(method);
							loadComponent(comboBox, method);
						};

						if (returntype.ToUpper().CompareTo("FONT") == 0)
						{
							var fontField = new RFontField();
							fontField.Location = new Point(5 + lab_width, y);
							fontField.Size = new Size(lab_width, lab_height);
							fontField.Name = propName;
							fontField.listener = this;
							fieldsArea.Controls.Add(fontField);

							components.addElement(fontField);
							methodsREAD.addElement(method);
							loadComponent(fontField, method);
						};

						if (returntype.ToUpper().CompareTo("RIMAGEFILE") == 0 ||
						  returntype.ToUpper().CompareTo("FILEINFO") == 0)
						{
							var dirOnly = true;

							var fileField = new RFileField(dirOnly, 150);
							fileField.Location = new Point(5 + lab_width, y);
							fileField.Size = new Size(lab_width, lab_height);
							fileField.Name = propName;
							fileField.listener = this;
							fieldsArea.Controls.Add(fileField);

							components.addElement(fileField);
							methodsREAD.addElement(method);
							loadComponent(fileField, method);
						};


						if (returntype.ToUpper().CompareTo("COLOR") == 0)
						{
							var colorField = new RColorField();
							colorField.Location = new Point(5 + lab_width, y);
							colorField.Size = new Size(lab_width, lab_height);
							colorField.Name = propName;
							colorField.listener = this;
							fieldsArea.Controls.Add(colorField);

							components.addElement(colorField);
							methodsREAD.addElement(method);
							loadComponent(colorField, method);
						};

						// Every row advances y by 21 pixels, even when no branch matched and only
						// the label was added.
						y += lab_height + 1;
					}
				}
			}

			// Sizing fieldsArea to the total row height lets scrollPane scroll when there are more
			// rows than the 400-pixel window shows.
			fieldsArea.Size = new Size(Size.Width, y);


		} //setObject


		void btnClose_actionPerformed(Object sender, EventArgs e)
		{
			// Hiding instead of closing keeps the form and its controls, so setObject can reuse
			// it.
			Hide();
		}

		/// <summary>
		/// Repaints the edited object as its type requires, then re-reads every value in case the
		/// setters adjusted what they stored.
		/// </summary>
		void btnApply_actionPerformed(Object sender, EventArgs e)
		{
			if (currentObject is RVReport) ((RVReport)currentObject).resizeReport();
			if (currentObject is RVAreaPanel) ((RVAreaPanel)currentObject).Refresh();
			if (currentObject is RVObject) ((RVObject)currentObject).area.areaPanel.Refresh();
			reloadComponents();
		}

		/// <summary>
		/// After saving, the dependent row is reloaded. For example, choosing from DB_list_tables
		/// refreshes DB_sel_table.
		/// </summary>
		void combochanged(Object sender, EventArgs e)
		{
			var target = (Control)sender;
			saveComponent(sender);
			if (target.Name.CompareTo("DB_list_tables") == 0)
				reloadComponent("DB_sel_table");
			if (target.Name.CompareTo("DB_list_fields") == 0)
				reloadComponent("DB_sel_field");
			if (target.Name.CompareTo("DB_Con_Provider") == 0)
				reloadComponent("DB_Con_Class");
		}

		void reloadComponents()
		{
			for (var i = 0; i < components.size(); i++)
			{
				var c = (Control)components[i];
				reloadComponent(c.Name);
			}
		}

		/// <summary>
		/// Only the first control with a matching name is reloaded, and an unknown name does
		/// nothing.
		/// </summary>
		void reloadComponent(string name)
		{
			for (var i = 0; i < components.size(); i++)
			{
				var c = (Control)components[i];
				if (c.Name.CompareTo(name) == 0)
				{
					loadComponent(c, (MethodInfo)methodsREAD[i]);
					break;
				}
			}
		}

		void lostfocus(Object sender, EventArgs e)
		{
			saveComponent(sender);
		}

		/// <summary>
		/// The name argument is not used; the control is found by reference in saveComponent.
		/// </summary>
		public void RFieldChanged(object Source, string name)
		{
			saveComponent(Source);
		}

	}

    //***************************************************************
    //******************** class RColorField ************************
    //***************************************************************
    internal class RColorField:Panel{

		/// <summary>
		/// sel is created once and reused for every dialog shown by this field.
		/// </summary>
		RColorSelector sel;

		TextBox val = new TextBox();
		TextBox sample = new TextBox();
		Button btn = new Button();

		/// <summary>
		/// When set, listener is told after each edit made by typing or through the dialog.
		/// </summary>
		public RFieldListener listener = null;

		public RColorField() {

			sel = new RColorSelector();

			btn.Text = "Color ...";                              
			btn.Font = new Font(new FontFamily("Arial"), 10);	             

			Size = new Size(150,20);                             
			BackColor = Color.LightGray;                            

			val.Location = new Point(0, 0);                      
			val.Size = new Size(72, 20);                         
			val.LostFocus += val_lostfocus;

			btn.Click += btn_actionPerformed;

			sample.Location = new Point(72, 0);                      
			sample.Size = new Size(8, 20);                           
			sample.Enabled = false;

			btn.Location = new Point(80, 0);                     
			btn.Size = new Size(50, 20);                         


			Controls.Add(val);
			Controls.Add(sample);
			Controls.Add(btn);
		}

		public void setColorText(string s) {
			val.Text = s;
			setLabelColor();
		}

		/// <summary>
		/// Left-pads the text to six hex digits and adds an "ff" alpha for an opaque colour, so
		/// "ff00" becomes "ff00ff00", which is green. Longer text is parsed as is. Base-16
		/// Convert.ToInt32 reads values above int.MaxValue as negative, which FromArgb accepts.
		/// Text that is not valid hex keeps the previous swatch colour.
		/// </summary>
		public void setLabelColor() {
			Color color;
			try {
				var s = val.Text;
				while(s.Length < 6){
					s = "0" + s;
				}
				if(s.Length == 6)
					s = "ff" + s;
				color = Color.FromArgb(Convert.ToInt32(s, 16));
			} 
			catch(Exception e) {
				Console.Write(e.Message);
				color = sample.BackColor; // the last valid colour stays
			}
			sample.BackColor = color;
		}

		public void setColor(Color c) {
			var r = c.R;
			var g = c.G;
			var b = c.B;

			// Packs the RGB parts into one number and drops the alpha, so (0,0,255) gives 255 and
			// the text "ff". Leading zeros are lost, and setLabelColor pads them back later.
			var w = r * 256 * 256 + g * 256 + b;
			var s = Convert.ToString(w, 16);
			val.Text = s;
			sample.BackColor = c;
		}

		/// <summary>
		/// Empty text means white, whatever colour the swatch still shows.
		/// </summary>
		public Color getColor() {
			if(val.Text.Length == 0)
				return Color.White;
			else
				return sample.BackColor;
		}

		public string getColorText() {
			return val.Text;
		}

		/// <summary>
		/// Passes the class name as the name argument.
		/// </summary>
		void val_lostfocus(Object sender, EventArgs e) {
			setLabelColor();
			if(listener!=null)
				listener.RFieldChanged(this, GetType().Name);
		}

		/// <summary>
		/// Seeds the dialog with the current text and shows it modally. Only when the dialog is not
		/// cancelled is its text applied and the listener notified.
		/// </summary>
		void btn_actionPerformed(Object sender, EventArgs e) {
			sel.cancelled = false;
			sel.setColor(getColorText());
			sel.ShowDialog();
			if(!sel.cancelled) {
				setColorText(sel.colorSelected);
				if(listener != null)
					listener.RFieldChanged(this, GetType().Name);
				Refresh();
			}
		}
	}
}
