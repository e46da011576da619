/*
 * Two pages of the wizard. The first offers the package types, each radio reporting its index into
 * Types, and its GetNext hands the wizard's current package to the name page, which copies the
 * typed name into that package's Name as a terminated string.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Creator
{
    /// <summary>
    /// The wizard's first page: offers the package types; picking one creates that package.
    /// </summary>
    public class WizardPackageType : WizardCore1
    {
        public static readonly string[] Types = { "Script Package", "Ship Package" };

        public unsafe WizardPackageType(Form Wizard, CBaseFile* package) : base(Wizard, package)
        {
            for (int i = 0; i < Types.Length; i++)
            {
                // Copies the index on each pass, so each handler reports its own index rather than
                // the loop's final 2.
                int type = i;
                RadioButton radio = new RadioButton { Text = Types[i], Location = new Point(20, 20 + i * 30), AutoSize = true };
                // Unchecking a radio also raises CheckedChanged, so only the newly checked one
                // reports.
                radio.CheckedChanged += (sender, e) => { if (radio.Checked) this.EnableDone(true, type); };
                this.Controls.Add(radio);
            }
            this.EnableDone(false, -1);
        }

        public override unsafe UserControl GetNext(CBaseFile* package)
        {
            return new WizardPackageName(this.m_wizard, package);
        }
    }

    /// <summary>
    /// The last page: the name of the new package; Finish waits for one.
    /// </summary>
    public class WizardPackageName : WizardCore1
    {
        public unsafe WizardPackageName(Form Wizard, CBaseFile* package) : base(Wizard, package)
        {
            TextBox name = new TextBox { Location = new Point(20, 40), Width = 250, MaxLength = 63 };
            name.TextChanged += (sender, e) =>
            {
                // Runs to Length inclusive so that the terminator is written: "Ab" stores 'A',
                // 'b', '\0'. MaxLength 63 keeps the text and its terminator within the 64 chars of
                // Name.
                for (int i = 0; i <= name.Text.Length; i++)
                {
                    this.m_pPackage->Name[i] = i < name.Text.Length ? name.Text[i] : '\0';
                }
                this.EnableDone(name.Text.Length != 0, -1);
            };
            this.Controls.Add(new Label { Text = "Package name:", Location = new Point(20, 20), AutoSize = true });
            this.Controls.Add(name);
            this.EnableDone(false, -1);
            this.EnableBack();
        }
    }
}
