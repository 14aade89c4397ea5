/*
 * Builds a Windows Forms paycheck calculator around a single DTaxControl. The left column collects
 * pay, federal and state/local inputs, and the right column shows withheld taxes, net pay and
 * employer taxes. Changing the selected state runs SetStateFields and SetLocalFields, which add or
 * remove optional rows in pnlState according to what that state's Tax reports. Compute_Click loads
 * the inputs into taxCtl, then switches SelectedTax between federal, FICA, state, local and other
 * taxes, and rebuilds both result panels each time. All of these share one taxCtl, so any property
 * set for one tax stays in effect for later TaxAmount calls until it is overwritten.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using TaxControls;
using System.Collections.Generic;

public class Demo : Form
{
    /// <summary>
    /// Pairs a postal abbreviation, used as the tax name for taxCtl lookups, with the display name
    /// shown in the state list.
    /// </summary>
    private class State
    {
        public string abbrev { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Factory used by the states table initializer, so each entry fits on one line.
        /// </summary>
        public static State New(string a, string nm)
        {
            State s = new State();
            s.abbrev = a;
            s.name = nm;
            return s;
        }
    }

    /// <summary>
    /// One choice in the pay-period list: Text is shown through DisplayMember, and
    /// payPeriodsPerYear is what Compute_Click passes to taxCtl.
    /// </summary>
    private class PayPeriod
    {
        public int payPeriodsPerYear { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// The one tax engine for the whole form; every computation sets its properties and
    /// SelectedTax, then calls TaxAmount.
    /// </summary>
    DTaxControl taxCtl;
    /// <summary>
    /// Passed to taxCtl once, in the constructor.
    /// </summary>
    decimal UNEMPLOYMENT_RATE = 0.05M;

    ComboBox lstPeriod;
    TextBox txtEarnings;
    TextBox txtYTDEarnings;
    TextBox txtExemptions;
    TextBox txtMiscellaneous;
    CheckBox cbMultipleJobs;
    CheckBox cbSupplemental;
    CheckBox cbRound;
    ComboBox lstFederalStatus;

    ComboBox lstState;
    Label   lblLocal;
    ComboBox lstLocal;
    Label   lblStateStatus;
    ComboBox lstStateStatus;

    ToolTip tooltip;

    TableLayoutPanel pnlMain;
    TableLayoutPanel pnlInput;
    TableLayoutPanel pnlResult;

    Label lblStateExemptions;
    TextBox txtStateExemptions;
    Label lblStateMiscellaneous;
    TextBox txtStateMiscellaneous;
    Label lblStateAuxiliary;
    TextBox txtStateAuxiliary;
    Label lblHours;
    TextBox txtHours;

    TableLayoutPanel pnlPaycheck;
    TableLayoutPanel pnlEmployer;

    /// <summary>
    /// Positions match lstState's items one for one, because AddStateChoice adds the names in this
    /// order, so lstState.SelectedIndex indexes straight into this array. Entry 0 is the
    /// "&lt;select&gt;" placeholder, and every use of the array first checks that the index is
    /// above 0.
    /// </summary>
    State[] states = new State[] {
        State.New("", "<select>"),
        State.New("AK", "Alaska"),
        State.New("AL", "Alabama"),
        State.New("AZ", "Arizona"),
        State.New("AR", "Arkansas"),
        State.New("CA", "California"),
        State.New("CO", "Colorado"),
        State.New("CT", "Connecticut"),
        State.New("DE", "Delaware"),
        State.New("DC", "DC"),
        State.New("FL", "Florida"),
        State.New("GA", "Georgia"),
        State.New("HI", "Hawaii"),
        State.New("ID", "Idaho"),
        State.New("IL", "Illinois"),
        State.New("IN", "Indiana"),
        State.New("IA", "Iowa"),
        State.New("KS", "Kansas"),
        State.New("KY", "Kentucky"),
        State.New("LA", "Louisiana"),
        State.New("ME", "Maine"),
        State.New("MD", "Maryland"),
        State.New("MA", "Massachusetts"),
        State.New("MI", "Michigan"),
        State.New("MN", "Minnesota"),
        State.New("MS", "Mississippi"),
        State.New("MO", "Missouri"),
        State.New("MT", "Montana"),
        State.New("NE", "Nebraska"),
        State.New("NH", "New Hampshire"),
        State.New("NJ", "New Jersey"),
        State.New("NM", "New Mexico"),
        State.New("NY", "New York"),
        State.New("NV", "Nevada"),
        State.New("NC", "North Carolina"),
        State.New("ND", "North Dakota"),
        State.New("OH", "Ohio"),
        State.New("OK", "Oklahoma"),
        State.New("OR", "Oregon"),
        State.New("PA", "Pennsylvania"),
        State.New("RI", "Rhode Island"),
        State.New("SC", "South Carolina"),
        State.New("SD", "South Dakota"),
        State.New("TN", "Tennessee"),
        State.New("TX", "Texas"),
        State.New("UT", "Utah"),
        State.New("VT", "Vermont"),
        State.New("VA", "Virginia"),
        State.New("WA", "Washington"),
        State.New("WV", "West Virginia"),
        State.New("WI", "Wisconsin"),
        State.New("WY", "Wyoming")
    };

    /// <summary>
    /// taxCtl must exist before LayoutForm runs, because LayoutFederal and SetStateFields query
    /// taxCtl.Taxes while building the inputs, and LayoutForm ends by computing results.
    /// </summary>
    public Demo ()
    {
        taxCtl = new DTaxControl();
        taxCtl.DataFilename = "demo.tax";
        taxCtl.UnemploymentRate = UNEMPLOYMENT_RATE;
        LayoutForm();
    }

    public static void Main()
	{
		// Application.Run shows the form and keeps the message loop running until the form closes.
		Application.Run(new Demo());
	}

    /// <summary>
    /// Sets up a two-column layout: pnlInput on the left, pnlResult on the right, and a button
    /// strip docked at the bottom.
    /// </summary>
    void LayoutForm()
    {
        Width = 630;
        Height = 580;
        // A missing or unreadable icon file is ignored, and the form keeps its default icon.
        try
        {
            Icon = new Icon("taxcontrols.ico");
        }
        catch (Exception)
        {
        }
        // The tooltip must be created before any Layout method, since MakeLabel and AddField
        // register their tips with it.
        tooltip = new ToolTip();

        Text = "TaxControls Demo";

        pnlMain = new TableLayoutPanel();
        pnlMain.ColumnCount = 2;
        pnlMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
        pnlMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
        pnlMain.Dock = DockStyle.Fill;
        Controls.Add(pnlMain);

        pnlInput = new TableLayoutPanel();
        pnlInput.ColumnCount = 1;
        pnlInput.Dock = DockStyle.Fill;
        pnlInput.AutoSize = true;
        pnlMain.Controls.Add(pnlInput);

        // Adding the sections in this order stacks them from top to bottom, because each GroupBox
        // is docked to the top.
        LayoutGeneral(pnlInput);
        LayoutFederal(pnlInput);
        LayoutStateLocal(pnlInput);

        pnlResult = new TableLayoutPanel();
        pnlResult.ColumnCount = 1;
        pnlResult.Dock = DockStyle.Fill;
        pnlResult.AutoSize = true;
        pnlMain.Controls.Add(pnlResult);

        LayoutPaycheck(pnlResult);
        LayoutEmployer(pnlResult);

        LayoutButtons();

        // Runs last, because Compute_Click reads every input control and writes into pnlPaycheck
        // and pnlEmployer, so all of them must already exist.
        Compute_Click(null, null);
    }

    /// <summary>
    /// Creates a bold, top-docked, auto-sized group box and adds it to par. Callers reset the Font
    /// to Regular on the inner panel, so only the group title stays bold.
    /// </summary>
    GroupBox MakeGB(string title, Control par)
    {
        GroupBox gb = new GroupBox();
        gb.Text = title;
        gb.Font = new Font(gb.Font, FontStyle.Bold);
        gb.Dock = DockStyle.Top;
        gb.AutoSize = true;
        par.Controls.Add(gb);
        return gb;
    }

    void LayoutGeneral(TableLayoutPanel par)
    {
        GroupBox gb = MakeGB("General", par);

        TableLayoutPanel ctlGen = new TableLayoutPanel();
        ctlGen.Dock = DockStyle.Top;
        ctlGen.AutoSize = true;
        ctlGen.Font = new Font(ctlGen.Font, FontStyle.Regular);
        gb.Controls.Add(ctlGen);
 
        // With two columns, each label and the control added after it fill one row: label on the
        // left, input on the right.
        ctlGen.ColumnCount = 2;
        AddPayPeriodChoice(ctlGen);
        cbSupplemental = AddCheckBox("Supplemental:", "Check for separate supplemental (bonus) payment.", ctlGen);
        txtEarnings = AddField("Earnings:", "2000.00", "Gross wages for the current pay period", ctlGen);
        txtYTDEarnings = AddField("YTD Earnings:", "0.00", "Gross wages this year BEFORE the current pay period", ctlGen);
        cbRound = AddCheckBox("Round when optional:", "When checked, all roundable taxes will be rounded", ctlGen);
        cbMultipleJobs = AddCheckBox("W-4 Step 2(c) is checked:", "Indicates multiple jobs or spouse works", ctlGen);      
    }

    /// <summary>
    /// Builds the federal inputs. The miscellaneous field appears only when the federal tax defines
    /// a tag for it.
    /// </summary>
    void LayoutFederal(TableLayoutPanel par)
    {
        GroupBox gb = MakeGB("Federal", par);

        TableLayoutPanel pnl = new TableLayoutPanel();
        pnl.ColumnCount = 2;
        pnl.Dock = DockStyle.Top;
        pnl.AutoSize = true;
        pnl.Font = new Font(pnl.Font, FontStyle.Regular);
        gb.Controls.Add(pnl);

        string tip = "Federal Filing Status";
        MakeLabel("Filing Status:", tip, pnl);
        lstFederalStatus = FilingStatusChoice(tip, pnl);
        txtExemptions = AddField("Exemptions:", "2000", "Federal W-4 line 3 amount.", pnl);

        // Item throws TaxControlException if the name is missing. Nothing here catches it, so form
        // construction would fail.
        Tax t = taxCtl.Taxes.Item("Federal Income Tax");
        string miscTag = t.MiscellaneousTag;
        // When the tag is empty, txtMiscellaneous stays null, and Compute_Click reads it as 0
        // through SafeParse.
        if (miscTag != "")
        {
            txtMiscellaneous = AddField(miscTag + ":", "0.00", t.MiscellaneousInstructions, pnl);
        }
    }

    TableLayoutPanel pnlState;

    /// <summary>
    /// Builds the state section. The optional rows are created here but kept out of pnlState;
    /// SetStateFields later adds only the ones the selected state needs.
    /// </summary>
    void LayoutStateLocal(TableLayoutPanel par)
    {
        GroupBox gb = MakeGB("State and Local", par);

        pnlState = new TableLayoutPanel();
        pnlState.ColumnCount = 2;
        pnlState.Dock = DockStyle.Top;
        // Fixed height instead of AutoSize, so the group keeps its size while rows are added and
        // removed.
        pnlState.Height = 140;
        pnlState.Font = new Font(pnlState.Font, FontStyle.Regular);
        gb.Controls.Add(pnlState);

        // MakeLabel and AddField parent these to par, and RemoveOptionalRow detaches them again
        // right away. This leaves them unparented, so a later AddOptionalRow on pnlState takes its
        // add branch.
        lblStateExemptions = MakeVariableLabel(par);
        txtStateExemptions = AddField("", "", "", par);
        RemoveOptionalRow(lblStateExemptions, txtStateExemptions, par);

        lblStateMiscellaneous = MakeVariableLabel(par);
        txtStateMiscellaneous = AddField("", "", "", par);
        RemoveOptionalRow(lblStateMiscellaneous, txtStateMiscellaneous, par);

        lblStateAuxiliary = MakeVariableLabel(par);
        txtStateAuxiliary = AddField("", "", "", par);
        RemoveOptionalRow(lblStateAuxiliary, txtStateAuxiliary, par);

        // The state row is the only permanent row in pnlState, so it stays first while the
        // optional rows come and go after it.
        AddStateChoice(pnlState);

        string tip = "State Filing Status";
        lblStateStatus = MakeLabel("Filing Status:", tip, pnlState);
        lstStateStatus = FilingStatusChoice(tip, pnlState);
        RemoveOptionalRow(lblStateStatus, lstStateStatus, pnlState);

        AddLocalChoice(pnlState);

        // The hours box is built directly rather than through AddField, so it is never parented to
        // pnlState until AddOptionalRow places it.
        lblHours = MakeLabel("Hours worked", "Number of hours worked in this pay period", pnlState);
        txtHours = new TextBox();
        txtHours.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtHours.TextAlign = HorizontalAlignment.Right;
        tooltip.SetToolTip(txtHours, "Number of hours worked in this pay period");
        AddOptionalRow(lblHours, txtHours, null, pnlState);
        RemoveOptionalRow(lblHours, txtHours, pnlState);

        // Sets the initial optional rows for the default state, because the SelectedIndexChanged
        // handler was attached only after that default was chosen.
        State_Change(null, null);       
    }

    /// <summary>
    /// The panel is empty at first; Compute_Click clears and refills it on every run.
    /// </summary>
    void LayoutPaycheck(TableLayoutPanel par)
    {
        GroupBox gb = MakeGB("Paycheck", par);

        pnlPaycheck = new TableLayoutPanel();
        pnlPaycheck.Dock = DockStyle.Top;
        pnlPaycheck.Font = new Font(pnlPaycheck.Font, FontStyle.Regular);
        pnlPaycheck.ColumnCount = 2;
        pnlPaycheck.Height = 200;
        gb.Controls.Add(pnlPaycheck);
    }

    /// <summary>
    /// Filled by the second half of Compute_Click, in the same clear-and-rebuild way as
    /// pnlPaycheck.
    /// </summary>
    void LayoutEmployer(TableLayoutPanel par)
    {
        GroupBox gb = MakeGB("Employer Taxes", par);

        pnlEmployer = new TableLayoutPanel();
        pnlEmployer.Dock = DockStyle.Top;
        pnlEmployer.Font = new Font(pnlEmployer.Font, FontStyle.Regular);
        pnlEmployer.ColumnCount = 2;
        pnlEmployer.Height = 100;
        gb.Controls.Add(pnlEmployer);
    }

    void AddStateChoice(Control par)
    {
        MakeLabel("State:", "Select state in which workplace resides.", par);
        lstState = new ComboBox();
        lstState.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        // Names are added in array order, which keeps the index-to-state mapping that the rest of
        // the code relies on.
        foreach (State s in states)
        {
            lstState.Items.Add(s.name);
        }
        par.Controls.Add(lstState);
        lstState.DropDownStyle = ComboBoxStyle.DropDownList;
        // Index 2 selects Alabama; index 0 would be "<select>", which means no state tax.
        lstState.SelectedIndex = 2;
        // Attached after the default selection, so setting SelectedIndex above does not fire
        // State_Change before pnlState is fully built.
        lstState.SelectedIndexChanged += State_Change;
    }
    /// <summary>
    /// Rebuilds the optional state rows, then reloads the local list for the newly chosen state.
    /// </summary>
    void State_Change(Object sender, EventArgs e)
    {
        SetStateFields();
        SetLocalFields();
    }
    /// <summary>
    /// The local list starts with only "n/a" and disabled. It is detached right away and comes back
    /// only when SetStateFields finds withheld local taxes for the state.
    /// </summary>
    void AddLocalChoice(Control par)
    {
        lblLocal = MakeLabel("Local:", "Select local jurisdiction of workplace.", par);
        lstLocal = new ComboBox();
        lstLocal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lstLocal.Items.Add("n/a");
        lstLocal.Enabled = false;
        lstLocal.DropDownStyle = ComboBoxStyle.DropDownList;
        lstLocal.SelectedIndexChanged += Local_Change;
        par.Controls.Add(lstLocal);
        RemoveOptionalRow(lblLocal, lstLocal, par);
    }
    /// <summary>
    /// Fires when the user picks a local jurisdiction, and also when SetLocalFields selects the
    /// "&lt;select&gt;" entry.
    /// </summary>
    void Local_Change(Object sender, EventArgs e)
    {
        SetLocalOptionalFields();
    }

    /// <summary>
    /// The Parent check makes this idempotent: calling it for a row that is already in par adds
    /// nothing and leaves the tooltips as they were. A null tip leaves the existing tooltips in
    /// place.
    /// </summary>
    void AddOptionalRow(Label lbl, Control ctl, string tip, Control par)
    {
        // Label and control are added together, so in a two-column table they land in the same
        // row, in the order of the calls.
        if (lbl.Parent != par)
        {
            par.Controls.Add(lbl);
            par.Controls.Add(ctl);
            if (tip != null)
            {
                tooltip.SetToolTip(lbl, tip);
                tooltip.SetToolTip(ctl, tip);
            }
        }
    }

    /// <summary>
    /// Does nothing when the label is not in par. This lets callers remove rows without first
    /// checking whether they are shown.
    /// </summary>
    void RemoveOptionalRow(Label lbl, Control ctl, Control par)
    {
        if (lbl.Parent == par)
        {
            par.Controls.Remove(lbl);
            par.Controls.Remove(ctl);
        }
    }

    /// <summary>
    /// Clears every optional row, then re-adds the needed ones in a fixed order: status,
    /// exemptions, miscellaneous, auxiliary, local, hours. Table rows follow the order controls are
    /// added, so this keeps the same layout for every state.
    /// </summary>
    void SetStateFields()
    {
        // Suspending layout stops pnlState from relaying itself after each add and remove.
        pnlState.SuspendLayout();
        RemoveOptionalRow(lblStateExemptions, txtStateExemptions, pnlState);
        RemoveOptionalRow(lblStateMiscellaneous, txtStateMiscellaneous, pnlState);
        RemoveOptionalRow(lblStateAuxiliary, txtStateAuxiliary, pnlState);
        RemoveOptionalRow(lblStateStatus, lstStateStatus, pnlState);
        RemoveOptionalRow(lblLocal, lstLocal, pnlState);
        RemoveOptionalRow(lblHours, txtHours, pnlState);
        // Index 0 is the placeholder, so it leaves only the permanent state row.
        if (lstState.SelectedIndex > 0)
        {
            State state = states[lstState.SelectedIndex];
            try
            {
                Tax tx = taxCtl.Taxes.Item(state.abbrev);
                if (!tx.Discontinued)
                {
                    string tag = tx.StateExemptionTag;
                    string instructions = tx.StateExemptionInstructions;
                    // Falls back to "Exemptions: " when the tax has no tag of its own.
                    lblStateExemptions.Text = tag != "" ? tag + ":" : "Exemptions: ";
                    AddOptionalRow(lblStateStatus, lstStateStatus, null, pnlState);
                    AddOptionalRow(lblStateExemptions, txtStateExemptions, instructions, pnlState);

                    string miscTag = tx.MiscellaneousTag;
                    if (miscTag == "")
                    {
                        RemoveOptionalRow(lblStateMiscellaneous, txtStateMiscellaneous, pnlState);
                    }
                    else
                    {
                        string miscInstructions = tx.MiscellaneousInstructions;
                        AddOptionalRow(lblStateMiscellaneous, txtStateMiscellaneous, miscInstructions, pnlState);
                        lblStateMiscellaneous.Text = miscTag + ":";
                    }

                    string auxTag = tx.AuxiliaryTag;
                    if (auxTag == "")
                    {
                        RemoveOptionalRow(lblStateAuxiliary, txtStateAuxiliary, pnlState);
                    }
                    else
                    {
                        string auxInstructions = tx.AuxiliaryInstructions;
                        AddOptionalRow(lblStateAuxiliary, txtStateAuxiliary, auxInstructions, pnlState);
                        lblStateAuxiliary.Text = auxTag + ":";
                    }

                    // The local row appears only when at least one withheld local tax name begins
                    // with the state abbreviation.
                    if (HasLocals(state.abbrev))
                    {
                        AddOptionalRow(lblLocal, lstLocal, null, pnlState);
                    }
                    // Oregon also needs hours worked, which FindMisc passes as Auxiliary for taxes
                    // named "OR WBF…".
                    if (state.abbrev == "OR")
                    {
                        AddOptionalRow(lblHours, txtHours, null, pnlState);
                    }
                }
                else if (tx.Name == "WA")
                {
                    // A discontinued state whose tax is named "WA" still shows a miscellaneous row
                    // for the "WA LNI" tax and an hours row, because FindMisc computes that tax
                    // from hours. Other discontinued states show no optional rows.
                    Tax lni = taxCtl.Taxes.Item("WA LNI");
                    string tip = String.Format("WA LNI {0}", lni.MiscellaneousInstructions);
                    lblStateMiscellaneous.Text = String.Format("WA LNI {0}", lni.MiscellaneousTag);
                    AddOptionalRow(lblStateMiscellaneous, txtStateMiscellaneous, tip, pnlState);
                    AddOptionalRow(lblHours, txtHours, null, pnlState);                    
                }
            }
            catch (TaxControlException tce)
            {
                // A lookup failure is only written to the console. The rows removed above stay
                // removed, and layout still resumes.
                Console.WriteLine(tce.Message);
            }
        }
        // Resumes layout and relays pnlState once, after all the adds and removes are done.
        pnlState.ResumeLayout(true);
    }
    /// <summary>
    /// Reloads the local list, keeping the same filter as HasLocals. With no state selected, the
    /// list is left empty.
    /// </summary>
    void SetLocalFields()
    {
        lstLocal.Items.Clear();
        if (lstState.SelectedIndex > 0)
        {
            State state = states[lstState.SelectedIndex];
            // The "<select>" entry at index 0 means no local tax. Compute_Click and
            // SetLocalOptionalFields act only on indexes above 0.
            lstLocal.Items.Add("<select>");
            lstLocal.Enabled = true;
            lstLocal.SelectedIndex = 0;
            foreach (Tax t in taxCtl.Taxes)
            {
                // Matching is by name prefix, so a local tax is listed under a state only when its
                // name begins with that state's abbreviation and it is a withheld type "L" tax.
                if (t.Name.StartsWith(state.abbrev) && t.TaxType == "L" && t.Withheld)
                {
                    lstLocal.Items.Add(t.Name);
                }
            }
        }
    }
    /// <summary>
    /// Returns true at the first withheld type "L" tax whose name starts with the abbreviation, and
    /// false if none matches or the collection is empty.
    /// </summary>
    bool HasLocals(string state_abbrev)
    {
        foreach (Tax t in taxCtl.Taxes)
        {
            if (t.Name.StartsWith(state_abbrev) && t.TaxType == "L" && t.Withheld)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// For a chosen local tax, writes any miscellaneous and auxiliary tags to the console; it adds
    /// no input rows. Lookup failures are also only written to the console.
    /// </summary>
    void SetLocalOptionalFields()
    {
        if (lstLocal.SelectedIndex > 0)
        {
            try
            {
                string lname = (string)lstLocal.SelectedItem;
                Tax lTax = taxCtl.Taxes.Item(lname);
                string lTag = lTax.MiscellaneousTag;
                if (lTag != "")
                {
                    Console.WriteLine("tag: {0}", lTag);
                }
                string lauxTag = lTax.AuxiliaryTag;
                if (lauxTag != "")
                {
                    Console.WriteLine("auxtag: {0}", lauxTag);
                }
            }
            catch (TaxControlException tce)
            {
                Console.WriteLine(tce.Message);
            }
        }
    }
    void AddPayPeriodChoice(Control par)
    {
        string tip = "Current pay period length";
        MakeLabel("Pay Period:", tip, par);
        lstPeriod = new ComboBox();
        lstPeriod.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        // The list binds to PayPeriod objects. With no ValueMember set, SelectedValue returns the
        // whole object, which Compute_Click casts back to PayPeriod.
        lstPeriod.DataSource = new PayPeriod[] {
            new PayPeriod(){payPeriodsPerYear = 1, Text="Yearly"},
            new PayPeriod(){payPeriodsPerYear = 4, Text="Quarterly"},
            new PayPeriod(){payPeriodsPerYear = 12, Text="Monthly"},
            new PayPeriod(){payPeriodsPerYear = 24, Text="Bimonthly"},
            new PayPeriod(){payPeriodsPerYear = 26, Text="Biweekly"},
            new PayPeriod(){payPeriodsPerYear = 52, Text="Weekly"},
            new PayPeriod(){payPeriodsPerYear = 230, Text="Daily"}
        };
        lstPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
        par.Controls.Add(lstPeriod);
        lstPeriod.DisplayMember = "Text";
        // Index 2 is Monthly, so 12 pay periods per year is the starting value.
        lstPeriod.SelectedIndex = 2;
        tooltip.SetToolTip(lstPeriod, tip);
    }
    /// <summary>
    /// Compute_Click casts the selected index directly to FilingStatus, so this item order is taken
    /// as the enum's value order. Reordering the items changes which status gets computed.
    /// </summary>
    ComboBox FilingStatusChoice(string tip, Control par)
    {
        ComboBox c = new ComboBox();
        c.Items.Add("Single");
        c.Items.Add("Head of Household");
        c.Items.Add("Widow(er)");
        c.Items.Add("Married Filing Jointly");
        c.Items.Add("Married Filing Separately");
        c.Items.Add("Married Both Employed");

        // Setting Parent adds the combo to par, in the slot after the label the caller just made.
        c.Parent = par;
        c.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        c.DropDownStyle = ComboBoxStyle.DropDownList;
        c.SelectedIndex = 0;
        tooltip.SetToolTip(c, tip);
        return c;
    }

    /// <summary>
    /// Adds a label and then a checkbox, filling one row of a two-column panel, with the same tip
    /// on both.
    /// </summary>
    CheckBox AddCheckBox(string label, string tip, Panel par)
    {
        MakeLabel(label, tip, par);
        CheckBox cb = new CheckBox();
        cb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        par.Controls.Add(cb);
        tooltip.SetToolTip(cb, tip);
        return cb;
    }

    /// <summary>
    /// Adds a label and a right-aligned text box, filling one two-column row. Compute_Click reads
    /// the box's text back through SafeParse.
    /// </summary>
    TextBox AddField(string label, string val, string tip, Panel par)
    {
        MakeLabel(label, tip, par);
        TextBox tb = new TextBox();
        tb.Anchor = AnchorStyles.Top|AnchorStyles.Right;
        tb.Parent = par;
        tb.TextAlign = HorizontalAlignment.Right;
        tb.Text = val;
        tooltip.SetToolTip(tb, tip);
        return tb;
    }

    /// <summary>
    /// Builds the bottom strip with Help, Compute and Exit, and binds Enter to Compute and Esc to
    /// Exit.
    /// </summary>
    void LayoutButtons()
    {
        Button help = new Button();
        Button comp = new Button();
        Button exit = new Button();

        Panel pnl = new Panel();
        // Sized from a new button's default height before any layout, leaving two pixels of slack.
        pnl.Height = comp.Height+2;
        pnl.Dock = DockStyle.Bottom;
        Controls.Add(pnl);
             
        help.Text = "&Help";
        help.Click += Help_Click;
        // All three dock right. WinForms docks the control added last first, so Exit sits at the
        // far edge with Compute and Help to its left.
        help.Dock = DockStyle.Right;
        pnl.Controls.Add(help);

        comp.Text = "&Compute";
        comp.Click += Compute_Click;
        comp.Dock = DockStyle.Right;
        pnl.Controls.Add(comp);

        exit.Text = "E&xit";
        exit.Click += Exit_Click;
        exit.Dock = DockStyle.Right;
        pnl.Controls.Add(exit);

        AcceptButton = comp;
        CancelButton = exit;
    }

    /// <summary>
    /// Creates an auto-sized, left-anchored label, sets par as its parent, and registers the tip
    /// for it. Every input row starts with one of these.
    /// </summary>
    Label MakeLabel(string text, string tip, Control par)
    {
        Label lbl = new Label();
        lbl.Parent = par;
        lbl.Text = text;
        lbl.Anchor = AnchorStyles.Top|AnchorStyles.Left;
        lbl.AutoSize = true;
        tooltip.SetToolTip(lbl, tip);
        return lbl;
    }

    /// <summary>
    /// Starts with empty text; SetStateFields sets the text once it knows the selected state's
    /// tags.
    /// </summary>
    Label MakeVariableLabel(Control par)
    {
        Label lbl = MakeLabel("", "", par);
        lbl.AutoSize = true;
        return lbl;
    }

    /// <summary>
    /// Adds a name label and a right-anchored "0.00" value label as one row, and returns the value
    /// label so it can be updated later.
    /// </summary>
    Label MakeResultLabel(string text, string tip, Control par)
    {
        MakeLabel(text, tip, par);
        Label val = MakeLabel("0.00", tip, par);
        val.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        return val;
    }

    /// <summary>
    /// Adds one result row: the name on the left and the amount, formatted to two decimals in the
    /// current culture, on the right. Discontinued taxes are shown in gray.
    /// </summary>
    void MakeResult(string text, string tip, decimal val, Control par, bool discontinued=false)
    {
        Label namelbl = MakeLabel(text, tip, par);
        Label vallbl = MakeLabel(val.ToString("0.00"), tip, par);
        vallbl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        if (discontinued)
        {
            namelbl.ForeColor = Color.Gray;
            vallbl.ForeColor = Color.Gray;
        }
    }

    /// <summary>
    /// Adds two empty labels, which fill both columns of a two-column panel and leave a blank row
    /// between groups of results.
    /// </summary>
    void SkipLine(Control par)
    {
        Label lbl = new Label();
        lbl.Parent = par;
        lbl = new Label();
        lbl.Parent = par;        
    }

    /// <summary>
    /// Opens the compiled help file: through the external xchm viewer when the OS string starts
    /// with "Unix", otherwise with WinForms Help.ShowHelp.
    /// </summary>
    void Help_Click(object sender, EventArgs e)
    {
        string OSString = System.Environment.OSVersion.ToString();
        if (OSString.StartsWith("Unix"))
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = "xchm";
            info.Arguments = " TaxControls.chm";
            Process.Start(info);
        }
        else
        {
            Help.ShowHelp(this, "TaxControls.chm");
        }
    }

    /// <summary>
    /// Computes the employee side first (federal, FICA, state, state miscellaneous, local, net),
    /// then the employer side (employer FICA, non-withheld state taxes, local employer tax). Both
    /// panels are rebuilt from scratch on each call.
    /// </summary>
    void Compute_Click(object sender, EventArgs e)
    {
        // Runs before the first Compute click too, so it relies on lstPeriod already having its
        // Monthly default.
        PayPeriod ppo = (PayPeriod)lstPeriod.SelectedValue;
        int state_index = lstState.SelectedIndex;
        taxCtl.Supplemental = cbSupplemental.Checked;
        taxCtl.SelectedTax = "Federal Income Tax";
        // Earnings, pay periods, YTD and rounding are set once here and stay in effect for every
        // later TaxAmount call in this method.
        taxCtl.PayPeriodsPerYear = ppo.payPeriodsPerYear;
        taxCtl.Earnings = SafeParse(txtEarnings);
        taxCtl.Exemptions = (int)SafeParse(txtExemptions);
        taxCtl.YTDEarnings = SafeParse(txtYTDEarnings);
        // This status is later replaced by the state status, so the federal figure has to be
        // computed before the state block runs.
        taxCtl.FilingStatus = (FilingStatus)lstFederalStatus.SelectedIndex;
        taxCtl.RoundWhenOptional = cbRound.Checked;
        taxCtl.Miscellaneous = SafeParse(txtMiscellaneous);
        // -1 marks the multiple-jobs checkbox as checked, and 0 as unchecked. The state block
        // later overwrites Auxiliary with the state's own field.
        taxCtl.Auxiliary = cbMultipleJobs.Checked ? -1.0M : 0.0M;

        // FindTax changes SelectedTax, so the federal amount must be taken while "Federal Income
        // Tax" is still selected.
        decimal fed_tax = Math.Round(taxCtl.TaxAmount(), 2);
        decimal ss_tax = FindTax("FICA SS");
        decimal med_tax = FindTax("FICA Med");
        // Example: if earnings are 2000.00, federal 150.00, Social Security 124.00 and Medicare
        // 29.00, net starts at 1697.00, and state, miscellaneous and local amounts are subtracted
        // from there.
        decimal net = taxCtl.Earnings - fed_tax - ss_tax - med_tax;

        // Clearing and then re-adding the rows means results never pile up across repeated Compute
        // clicks.
        pnlPaycheck.SuspendLayout();
        pnlPaycheck.Controls.Clear();

        MakeResult("Earnings", "Gross Earnings", taxCtl.Earnings, pnlPaycheck, false);
        SkipLine(pnlPaycheck);
        MakeResult("Federal Tax", "Federal Income Tax", fed_tax, pnlPaycheck, false);
        MakeResult("Social Security", "Social Security (Employee portion)", ss_tax, pnlPaycheck, false);
        MakeResult("Medicare", "Medicare (Employee portion)", med_tax, pnlPaycheck, false);
        SkipLine(pnlPaycheck);


        // Index 0 means no state was chosen, which skips state, miscellaneous and local taxes
        // altogether.
        if (state_index != 0)
        {
            State s = states[state_index];
            // The state's tax is looked up by its abbreviation. Only exemptions, status,
            // miscellaneous and auxiliary change; earnings and pay period carry over from the
            // federal setup.
            taxCtl.SelectedTax = s.abbrev;
            taxCtl.StateExemptions = (int)SafeParse(txtStateExemptions);
            taxCtl.FilingStatus = (FilingStatus)lstStateStatus.SelectedIndex;
            taxCtl.Miscellaneous = SafeParse(txtStateMiscellaneous);
            taxCtl.Auxiliary = SafeParse(txtStateAuxiliary);

            // Rounded to cents like the federal amount and then subtracted from net, even when the
            // tax is discontinued.
            decimal st_tax = Math.Round(taxCtl.TaxAmount(), 2);
            net -= st_tax;
            // Item can throw TaxControlException for an unknown name, and nothing here catches it.
            Tax t = taxCtl.Taxes.Item(taxCtl.SelectedTax);
            if (t.Discontinued)
            {
                MakeResult(s.abbrev, "No state tax", st_tax, pnlPaycheck, true);
            }
            else
            {
                MakeResult(s.abbrev, t.Title, st_tax, pnlPaycheck, false);
            }
            // Subtracts every withheld type "O" tax whose name starts with the abbreviation.
            // FindMisc also adds a result row for each one.
            net -= FindMisc(s.abbrev, true, pnlPaycheck);


            // HasLocals is checked as well as the list index, so a stale local selection from
            // another state is not computed.
            if (HasLocals(s.abbrev) && lstLocal.SelectedIndex > 0)
            {
                // lstLocal.Text is the local tax name itself, since SetLocalFields fills the list
                // with Tax names.
                taxCtl.SelectedTax = lstLocal.Text;
                decimal loc_tax = Math.Round(taxCtl.TaxAmount(), 2);
                net -= loc_tax;
                Tax t2 = taxCtl.Taxes.Item(taxCtl.SelectedTax);
                MakeResult(lstLocal.Text, t2.Title, loc_tax, pnlPaycheck, false);
            }
        }
        // Net is the last paycheck row, after all subtractions.
        MakeResult("Net", "Net Pay", net, pnlPaycheck, false);

        pnlPaycheck.ResumeLayout(true);

        // Employer taxes are tallied separately and never reduce net pay.
        pnlEmployer.SuspendLayout();
        pnlEmployer.Controls.Clear();

        // FindTax returns 0 when the control does not know a name, so a missing employer tax shows
        // as 0.00 and does not stop the computation.
        decimal ss = FindTax("FICA SS Employer");
        decimal med = FindTax("FICA Med Employer");
        decimal employer = ss + med;
        string ssTip = "Social Security (Employer)";
        string medTip = "Medicare (Employer)";
        MakeResult("Social Security", ssTip, ss, pnlEmployer, false);
        MakeResult("Medicare", medTip, med, pnlEmployer, false);
 
        // Adds the state's non-withheld type "O" taxes, and then a local employer tax if one
        // exists.
        if (state_index != 0)
        {
            State s = states[state_index];
            employer += FindMisc(s.abbrev, false, pnlEmployer);
            if (lstLocal.SelectedIndex > 0)
            {
                string lt = String.Format("{0} Employer", lstLocal.Text);
                // The employer variant of a local tax is looked up by the name "<local> Employer".
                // HasTax decides whether that row appears at all.
                if (taxCtl.HasTax(lt))
                {
                    decimal loc_tax = FindTax(lt);
                    Tax t2 = taxCtl.Taxes.Item(lt);
                    MakeResult(lt, t2.Title, loc_tax, pnlEmployer, false);
                    employer += loc_tax;
                }
            }
        }
        MakeResult("Total", "Total Employer Taxes", employer, pnlEmployer, false);
        pnlEmployer.ResumeLayout(true);
    }

    /// <summary>
    /// Runs TaxAmount for each tax whose name starts with abbr, has type "O", and whose Withheld
    /// flag equals withheld. Each one adds a result row to par, and the unrounded amounts are
    /// summed. Returns 0 when nothing matches.
    /// </summary>
    decimal FindMisc(string abbr, bool withheld, Control par)
    {
        decimal tot = 0;
        // Auxiliary is saved here and restored after the loop, because the hours override below
        // must not carry over to later taxes. SelectedTax is not restored and is left at the last
        // tax computed.
        decimal aux = taxCtl.Auxiliary;
        foreach (Tax t in taxCtl.Taxes)
        {
            if (t.Name.StartsWith(abbr) && t.TaxType == "O" && t.Withheld == withheld)
            {
                // These two taxes take hours worked as Auxiliary. Every other match uses the value
                // that was in place before the call.
                if (t.Name.StartsWith("OR WBF")|t.Name.StartsWith("WA LNI"))
                {
                    taxCtl.Auxiliary = SafeParse(txtHours);
                }
                taxCtl.SelectedTax = t.Name;
                decimal val = taxCtl.TaxAmount();
                MakeResult(t.Name, t.Title, val, par, false);
                tot += val;
            }
        }
        taxCtl.Auxiliary = aux;
        return tot;
    }

    /// <summary>
    /// Selects nm, computes it and rounds it to cents. A TaxControlException for that tax gives 0;
    /// SelectedTax still changes first.
    /// </summary>
    decimal FindTax(string nm)
    {
        decimal tot = 0;
        try
        {
            taxCtl.SelectedTax = nm;
            tot = Math.Round(taxCtl.TaxAmount(), 2);
        }
        catch (TaxControlException) { }
        return tot;
    }

    /// <summary>
    /// Any parse failure, including a null field or empty text, yields 0. Parsing follows the
    /// current culture and accepts what float.Parse accepts. The (int) casts truncate, so "2.9"
    /// gives 2.
    /// </summary>
    decimal SafeParse(TextBox fld)
    {
        decimal val = 0;
        try
        {
            val = decimal.Parse(fld.Text, NumberStyles.Float | NumberStyles.AllowThousands);
        }
        catch (Exception) { }
        return val;
    }

    /// <summary>
    /// Closing the main form ends Application.Run, and with it the program.
    /// </summary>
    void Exit_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Detects the Mono runtime by checking whether its Mono.Runtime type can be loaded.
    /// </summary>
    bool RunningOnMono()
    {
        return Type.GetType("Mono.Runtime") != null;
    }
}
