/*
 * Hosts a chain of WizardCore1 pages. Next asks the current page's GetNext for a follower, pushes
 * the current page on a stack and shows the follower, and Back pops that stack. The pages share
 * the unmanaged CBaseFile that CreatePackageType allocates, and a null result from GetNext ends
 * the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Creator
{
    /// <summary>
    /// The creation wizard that the WizardCore1 pages drive: Back and Next move through the pages
    /// that GetNext hands on; Finish closes it with the new package.
    /// </summary>
    public class CreationWizard : Form
    {
        /// <summary>
        /// Unmanaged memory owned by this form: CreatePackageType replaces it and Disposed frees
        /// it. It stays null until a type is chosen.
        /// </summary>
        internal unsafe CBaseFile* Package;

        internal Button buttonBack = new Button { Text = "< Back", Location = new Point(150, 230), Enabled = false };

        internal Button buttonNext = new Button { Text = "Next >", Location = new Point(230, 230), Enabled = false };

        internal WizardCore1 page;

        /// <summary>
        /// Holds the pages left by Next, newest on top; when it is empty, Back has nowhere to go.
        /// </summary>
        private Stack<WizardCore1> previous = new Stack<WizardCore1>();

        public unsafe CreationWizard()
        {
            this.Text = "Create a New Package";
            this.ClientSize = new Size(320, 265);
            this.buttonBack.Click += (sender, e) => this.Back();
            this.buttonNext.Click += (sender, e) => this.Next();
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonNext);
            // The first page gets no package, since none exists until a type is picked.
            this.ShowPage(new WizardPackageType(this, null));
            this.Disposed += (sender, e) => Marshal.FreeHGlobal((IntPtr)this.Package);
        }

        public void EnableNext(bool e)
        {
            this.buttonNext.Enabled = e;
        }

        public void EnableBack(bool e)
        {
            this.buttonBack.Enabled = e;
        }

        public unsafe void CreatePackageType(int type)
        {
            // Freeing first means that picking another type replaces the package instead of
            // leaking the earlier one.
            Marshal.FreeHGlobal((IntPtr)this.Package);
            this.Package = (CBaseFile*)Marshal.AllocHGlobal(sizeof(CBaseFile));
            *this.Package = default(CBaseFile);
            this.Package->Type = type;
        }

        private void ShowPage(WizardCore1 next)
        {
            this.Controls.Remove(this.page);
            this.page = next;
            next.SetBounds(0, 0, 320, 220);
            this.Controls.Add(next);
            // A page that keeps the base GetNext has no follower, so Next finishes there.
            this.buttonNext.Text = next.GetType().GetMethod("GetNext").DeclaringType == typeof(WizardCore1) ? "Finish" : "Next >";
        }

        private unsafe void Next()
        {
            UserControl next = this.page.GetNext(this.Package);
            // Null means the page has no follower; setting DialogResult closes the modal dialog
            // with OK.
            if (next == null)
            {
                this.DialogResult = DialogResult.OK;
                return;
            }
            this.previous.Push(this.page);
            this.ShowPage((WizardCore1)next);
        }

        private void Back()
        {
            this.ShowPage(this.previous.Pop());
            // Back stays enabled only while earlier pages remain: after two Nexts, one Back leaves
            // one page on the stack.
            this.EnableBack(this.previous.Count != 0);
            this.EnableNext(true);
        }
    }
}
