namespace WinApp.Sections
{
    using System.ComponentModel;
    using System.Drawing;
    using WinApp.Sections.Inputs;

    /// <summary>
    /// Section of the medicine lots. It is the chemical lots section with the medicine lot form,
    /// its own header, the insert panel shown, no product type icons and product type "0".
    /// </summary>
    public class ManufactureGroupSectionControl : ManufactureGroupChemistrySectionControl
    {
        public ManufactureGroupSectionControl()
        {
            this.Name = "ManufactureGroupSectionControl";
        }

        protected override InputControl CreateInputControl() => new ManufactureGroupInputControl();

        /// <summary>
        /// Texts only: the medicine lots header has no image.
        /// </summary>
        protected override void InitializeHeader(ComponentResourceManager resources)
        {
            this.hdHeader.Description = "Nesta seção você pode visualizar, inserir, alterar ou remover os lotes dos medicamentos.";
            this.hdHeader.Title = "Lotes Medicamentos";
        }

        /// <summary>
        /// The insert panel stays visible for medicine lots.
        /// </summary>
        protected override void InitializeInsert()
        {
        }

        /// <summary>
        /// No icon strip for medicine lots.
        /// </summary>
        protected override void InitializeIcons(ComponentResourceManager resources)
        {
            this.imageListIcon.TransparentColor = Color.Transparent;
        }

        protected override string ProductType => "0";
    }
}
