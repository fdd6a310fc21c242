/*
 * Keeps one shared language setting for a Windows Forms application and provides localized
 * strings. Setting Language switches the calling thread's UI culture to the matching CultureInfo,
 * then rebuilds every open form that implements IMultiLanguageForm so that its controls are
 * recreated under the new culture. Strings come from a ResourceManager opened with
 * OpenResourceManager; until one is opened, the indexer returns the key itself.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.ComponentModel;


namespace Pelledor.CSharpCommon
{
    public class LanguageManager : Singleton<LanguageManager>
    {
        /// <summary>
        /// Only the six languages added in the constructor can be selected; setting any other
        /// Language value makes the cultureInfos lookup throw KeyNotFoundException.
        /// </summary>
        SortedList<Language, CultureInfo> cultureInfos;

        Language currentLanguage;
        
        private LanguageManager()
            : base()
        {
            cultureInfos = new SortedList<Language, CultureInfo>();

            cultureInfos.Add(Language.English, new CultureInfo("en-US"));
            cultureInfos.Add(Language.Italian, new CultureInfo("it-IT"));
            cultureInfos.Add(Language.French, new CultureInfo("fr-FR"));
            cultureInfos.Add(Language.German, new CultureInfo("de-DE"));
            cultureInfos.Add(Language.Spanish, new CultureInfo("es-ES"));
            cultureInfos.Add(Language.Portuguese, new CultureInfo("pt-PT"));
        }

        void ChangeFormsCulture()
        {
            FormCollection formCollection = Application.OpenForms;

            foreach (Form form in formCollection)
                ChangeFormUsingInitializeComponent(form);
        }

        void ChangeForm(Form form, string culture)
        {
            ComponentResourceManager resourceManager = new ComponentResourceManager(form.GetType());


            foreach (Control item in form.Controls)
            {
                resourceManager.ApplyResources(item, item.Name);
            }

            int x = form.Location.X;
            int y = form.Location.Y;

            // "$this" is the resource name of the form itself; the location saved above is
            // restored afterwards so that applied resources do not move the window.
            resourceManager.ApplyResources(form, "$this");

            form.Location = new System.Drawing.Point(x, y);

            ApplyMenuResources(resourceManager, form);
        }

        /// <summary>
        /// Forms that do not implement IMultiLanguageForm are left unchanged. The controls are
        /// first copied to a list because removing them while enumerating form.Controls would
        /// change that collection mid-loop. Each control is disposed, InitializeAllControls builds
        /// fresh ones, and the saved location is put back so the form stays where it was.
        /// </summary>
        void ChangeFormUsingInitializeComponent(Form form)
        {
            //this part is used to update the resources of the form, because
            //the reloadresources function doesn't work the first time you
            //change the language, even if it's not null...
            IMultiLanguageForm multiLanguageForm = form as IMultiLanguageForm;

            if (multiLanguageForm != null)
            {
                List<Control> controlToRemove = new List<Control>();
                Control control;

                foreach (var item in form.Controls)
                {
                    control = (Control)item;

                    controlToRemove.Add(control);
                }
                
                foreach (Control item in controlToRemove)
                {
                    control = item;
                    form.Controls.Remove(control);
                    control.Dispose();
                }

                int x = form.Location.X;
                int y = form.Location.Y;

                multiLanguageForm.InitializeAllControls();

                form.Location = new System.Drawing.Point(x, y);
            }
        }

        void ApplyMenuResources(ComponentResourceManager resourceManager, Form form)
        {
            if (form.Menu != null)
            {
                // Menu items are found by reflection over non-public instance fields of type
                // MenuItem, and each field's name is used as its resource key.
                FieldInfo[] fieldInfos = form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

                foreach (var item in fieldInfos)
                {
                    if (item.FieldType == typeof(MenuItem))
                    {
                        MenuItem menuItem = (MenuItem)item.GetValue(form);

                        resourceManager.ApplyResources(menuItem, item.Name);
                    }
                }
            }
        }

        public void OpenResourceManager(string resourceName, Assembly assembly)
        {
            resourceManager = new ResourceManager(resourceName, assembly);
        }
        
        public string this[string key]
        {
            get
            {
                // Before OpenResourceManager is called, the key is returned unchanged, so
                // this["Save"] gives "Save".
                if (resourceManager == null)
                    return key;
                return resourceManager.GetString(key);
            }
        }

        void setCurrentLanguage(Language language)
        {
            currentLanguage = language;

            Thread.CurrentThread.CurrentUICulture = cultureInfos[language];

            ChangeFormsCulture();
        }
        
        public Language Language
        {
            get { return currentLanguage; }
            set { setCurrentLanguage(value); }
        }

        public string CurrentLanguageName
        {
            get { return this.currentLanguage.ToString(); }
        }

        #region Attributes
        ResourceManager resourceManager;

        #endregion
    }
}
