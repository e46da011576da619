/*
 * Base wizard page control that keeps the owning form and a raw pointer to the package being
 * built, and passes page state on to that form. Subclasses override GetNext to supply the
 * following page; this base returns null. EnableDone and EnableBack cast the stored form to
 * CreationWizard, so the form given to the constructor must be one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Creator
{
    public class WizardCore1 : UserControl
    {
        protected Form m_wizard;

        /// <summary>
        /// Stored as given; this control never frees it.
        /// </summary>
        protected unsafe CBaseFile* m_pPackage;

        private Container components;

        public unsafe WizardCore1(Form Wizard, CBaseFile* package)
        {
            bool initialized = false;
            // If InitializeComponent throws, the finally block disposes the partly built control
            // before the exception propagates.
            try
            {
                this.InitializeComponent();
                this.m_wizard = Wizard;
                this.m_pPackage = package;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        public virtual unsafe UserControl GetNext(CBaseFile* package)
        {
            return null;
        }

        public virtual void EnableDone([MarshalAs(UnmanagedType.U1)] bool e, int type)
        {
            ((CreationWizard)this.m_wizard).EnableNext(e);
            // A type of -1 only toggles Next; a package type is created only when enabling with
            // another value.
            if (e && type != -1) 
                ((CreationWizard)this.m_wizard).CreatePackageType(type);
            GC.KeepAlive(this);
        }

        public virtual void EnableBack()
        {
            ((CreationWizard)this.m_wizard).EnableBack(true);
            GC.KeepAlive(this);
        }

        private void DisposeComponents()
        {
            Container container = this.components;
            if (container != null)
                container.Dispose();
            GC.KeepAlive(this);
        }

        private void InitializeComponent()
        {
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The component container is released first, and base disposal still runs in finally
            // if that throws.
            if (disposing)
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            else
                base.Dispose(false);
        }
    }
}
