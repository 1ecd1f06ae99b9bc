using System.Runtime.InteropServices;
using System;

namespace TalnoZa
{
    /// <summary>
    /// Biblioteca de constantes e métodos Win32.
    /// </summary>
    public class Win32
    {
        /// <summary>
        /// Sistema de janela overlapped. Uma janela overlapped tem uma barra de título e uma janela de borda.
        /// </summary>
        public const uint WS_OVERLAPPED = 0x00000000;

        /// <summary>
        /// Sistema de janela do tipo pop-up. 
        /// Este estilo não pode ser utilizado com o estilo WS_CHILD.
        /// </summary>
        public const uint WS_POPUP = 0x80000000;

        /// <summary>
        /// Sistema de janela do tipo child.
        /// Não pode ser utilizado com o estilo WS_POPUP.
        /// </summary>
        public const uint WS_CHILD = 0x40000000;

        /// <summary>
        /// Uma janela inicialmente minimizada.
        /// Use o mesmo estilo WS_MAXIMIZE para maximizar uma janela.
        /// </summary>
        public const uint WS_MINIMIZE = 0x20000000;

        /// <summary>
        /// Uma janela inicialmente visivel.
        /// </summary>
        public const uint WS_VISIBLE = 0x10000000;

        /// <summary>
        /// A janela criada estará inicialmente desativada.
        /// Uma janela desativada não pode receber entradas do usuário.
        /// </summary>
        public const uint WS_DISABLED = 0x08000000;

        /// <summary>
        /// Exclui a área das janelas irmãs ao desenhar.
        /// </summary>
        public const uint WS_CLIPSIBLINGS = 0x04000000;

        /// <summary>
        /// Exclui a área das janelas filhas ao desenhar dentro da janela pai.
        /// </summary>
        public const uint WS_CLIPCHILDREN = 0x02000000;

        /// <summary>
        /// Uma janela inicialmente maximizada.
        /// </summary>
        public const uint WS_MAXIMIZE = 0x01000000;

        /// <summary>
        /// Cria uma janela que possui um titulo de borda.
        /// </summary>
        public const uint WS_CAPTION = 0x00C00000;

        /// <summary>
        /// Cria uma janela que possui uma janela de borda fina.
        /// </summary>
        public const uint WS_BORDER = 0x00800000;

        /// <summary>
        /// Cria uma janela com borda estilo dialog.
        /// </summary>
        public const uint WS_DLGFRAME = 0x00400000;

        /// <summary>
        /// Cria uma janela que tem uma barra de rolagem vertical padrão
        /// - Vertical scroll.
        /// </summary>
        public const uint WS_VSCROLL = 0x00200000;

        /// <summary>
        /// Cria uma janela que tem uma barra de rolagem horizontal padrão
        /// - Horizontal scroll.
        /// </summary>
        public const uint WS_HSCROLL = 0x00100000;

        /// <summary>
        /// Cria uma janela que tem uma barra de menu na barra de título.
        /// </summary>
        public const uint WS_SYSMENU = 0x00080000;

        /// <summary>
        /// Cria uma janela que tem uma borda de tamanho - Sizing-border. 
        /// Sinônimo para WS_SIZEBOX.
        /// </summary>
        public const uint WS_THICKFRAME = 0x00040000;

        /// <summary>
        /// Especifica o primeiro controle de grupo de um grupo de controles, no qual o usuário poderá 
        /// movimentar os controles dentro do grupo utilizando as teclas de direcionamento.
        /// </summary>
        public const uint WS_GROUP = 0x00020000;

        /// <summary>
        /// Especifica o primeiro controle de um grupo de controle que o usuário pode navegar
        /// utilizando a tecla TAB.
        /// </summary>
        public const uint WS_TABSTOP = 0x00010000;

        /// <summary>
        /// Cria uma janela que possui as barra de minimizar.
        /// </summary>
        public const uint WS_MINIMIZEBOX = 0x00020000;

        /// <summary>
        /// Cria uma janela que possui as barra de maximizar.
        /// </summary>
        public const uint WS_MAXIMIZEBOX = 0x00010000;

        /// <summary>
        /// Sinômimo para WS_OVERLAPPED.
        /// </summary>
        public const uint WS_TILED = 0x00000000;

        /// <summary>
        /// Sinômimo para WS_MINIMIZE.
        /// </summary>
        public const uint WS_ICONIC = 0x20000000;

        /// <summary>
        /// Sinômimo para WS_THICKFRAME.
        /// </summary>
        public const uint WS_SIZEBOX = 0x00040000;

        /// <summary>
        /// Combinação para: WS_OVERLAPPED, WS_CAPTION, WS_SYSMENU, WS_THICKFRAME, WS_MINIMIZEBOX, WS_MAXIMIZEBOX.
        /// Sinômimo: WS_OVERLAPPEDWINDOW.
        /// </summary>
        public const uint WS_TILEDWINDOW = 0x00CF0000;

        /// <summary>
        /// Combinação para: WS_OVERLAPPED, WS_CAPTION, WS_SYSMENU, WS_THICKFRAME, WS_MINIMIZEBOX, WS_MAXIMIZEBOX.
        /// Sinônimo: WS_TILEDWINDOW
        /// </summary>
        public const uint WS_OVERLAPPEDWINDOW = 0x00CF0000;

        /// <summary>
        /// Combinação para: WS_POPUP, WS_BORDER, WS_SYSMENU
        /// </summary>
        public const uint WS_POPUPWINDOW = 0x80880000;

        /// <summary>
        /// Sinônimo para WS_CHILD.
        /// </summary>
        public const uint WS_CHILDWINDOW = 0x40000000;

        /// <summary>
        /// Estilos de janelas.
        /// </summary>
        [Flags]
        public enum WindowExStyles : uint
        {
            /// <summary>
            /// Cria uma janela que aceita arquivos drag-drop.
            /// </summary>
            WS_EX_ACCEPTFILES = 0x00000010,

            /// <summary>
            /// Força o botão de nível top para ser visivel na barra de tarefas.
            /// </summary>
            WS_EX_APPWINDOW = 0x00040000,

            /// <summary>
            /// Especifica que uma janela tem a borda com o efeito afundado (sinking).
            /// </summary>
            WS_EX_CLIENTEDGE = 0x00000200,

            /// <summary>
            /// Paints all descendants bottom to top with double buffering. Its value equals
            /// WS_CLIPCHILDREN, but extended and plain styles are passed in separate arguments, so
            /// equal numbers do not collide.
            /// </summary>
            WS_EX_COMPOSITED = 0x02000000,

            /// <summary>
            /// Inclui o botão de interrogação na barra de título do formulário.
            /// </summary>
            WS_EX_CONTEXTHELP = 0x00000400,

            /// <summary>
            /// O controle filho, que contém esse estilo, pode utilizar o acelerador TAB que está sendo utilizado
            /// pelo parent.
            /// </summary>
            WS_EX_CONTROLPARENT = 0x00010000,

            /// <summary>
            /// Cria uma janela com borda estilo dialog.
            /// </summary>
            WS_EX_DLGMODALFRAME = 0x00000001,

            /// <summary>
            /// Cria uma janela de nivel superior que é usada para criar o efeito de transparência.
            /// </summary>
            WS_EX_LAYERED = 0x00080000,

            /// <summary>
            /// Mirrors the window layout so the origin is at the right edge; text reading order is
            /// controlled separately by WS_EX_RTLREADING. Its value equals WS_DLGFRAME, which is
            /// harmless because the two sets are passed separately.
            /// </summary>
            WS_EX_LAYOUTRTL = 0x00400000,

            /// <summary>
            /// Cria uma janela com a propriedade do texto alinhada à esquerda.
            /// </summary>
            WS_EX_LEFT = 0x00000000,

            /// <summary>
            /// Se o reconhecimento do idioma da janela é do tipo LTR (Left to Right)
            /// então a barra de rolagem vertical será colocada no lado esquerdo da janela.
            /// </summary>
            WS_EX_LEFTSCROLLBAR = 0x00004000,

            /// <summary>
            /// Cria uma janela com o texto alinhado da esquerda a direita.
            /// </summary>
            WS_EX_LTRREADING = 0x00000000,

            /// <summary>
            /// Cria uma janela que esta no formulario MDI.
            /// </summary>
            WS_EX_MDICHILD = 0x00000040,

            /// <summary>
            /// Cria uma janela que não é ativada ao ser clicada.
            /// </summary>
            WS_EX_NOACTIVATE = 0x08000000,

            /// <summary>
            /// Stops a mirrored layout from passing to child windows. Its value equals WS_HSCROLL,
            /// but it belongs to the extended style set.
            /// </summary>
            WS_EX_NOINHERITLAYOUT = 0x00100000,

            /// <summary>
            /// Num filho que contém esse estilo, nenhuma notificação será mandada para o pai
            /// quando o filho for criado ou destruido.
            /// </summary>
            WS_EX_NOPARENTNOTIFY = 0x00000004,

            /// <summary>
            /// Combinação para: WS_EX_WINDOWEDGE, WS_EX_CLIENTEDGE.
            /// </summary>
            WS_EX_OVERLAPPEDWINDOW = 0x00000300,

            /// <summary>
            /// Combinação para: WS_EX_WINDOWEDGE, WS_EX_TOOLWINDOW, WS_EX_TOPMOST.
            /// </summary>
            WS_EX_PALETTEWINDOW = (WS_EX_WINDOWEDGE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST),

            /// <summary>
            /// Cria uma janela com propriedades de alinhamento à direita.
            /// </summary>
            WS_EX_RIGHT = 0x00001000,

            /// <summary>
            /// A barra de rolagem vertical fica no lado direito da janela.
            /// </summary>
            WS_EX_RIGHTSCROLLBAR = 0x00000000,

            /// <summary>
            /// Trata o texto no topo da caixa de dialogo com o reconhecimento de idioma
            /// da direita para a esquerda (padrão do Hebraico).
            /// </summary>
            WS_EX_RTLREADING = 0x00002000,

            /// <summary>
            /// A janela tem uma borda com o efeito de sunken que podem ser utilizadas para definir as áreas 
            /// em que o usúarios podem inserir dados. Alguns sombreamento pode resultar entre as junções
            /// das bordas da janela estaticamente carregada.
            /// </summary>
            WS_EX_STATICEDGE = 0x00020000,

            /// <summary>
            /// Cria uma ferramenta de janela; isto é usado para fazer uma janela flutuante.
            /// Uma janela de ferramenta não pode ser usada como um botão na barra de tarefas.
            /// </summary>
            WS_EX_TOOLWINDOW = 0x00000080,

            /// <summary>
            /// Especifica que a janela criada estara sobre todas as outras, 
            /// mesmo quando estiver desativada.
            /// </summary>
            WS_EX_TOPMOST = 0x00000008,

            /// <summary>
            /// Especifica que uma janela criada, com este estilo, tem que ser transparente.
            /// Todas as janelas abaixo delas serão desenhadas primeiro.
            /// </summary>
            WS_EX_TRANSPARENT = 0x00000020,

            /// <summary>
            /// Especifica especifica que uma janela
            /// tem uma borda com relevo.
            /// </summary>
            WS_EX_WINDOWEDGE = 0x00000100
        }
        
        /// <summary>
        /// Lista de mensagens.
        /// </summary>
        [Flags]
        public enum WindowMessages : uint
        {
            /// <summary>
            /// A key has been pressed.
            /// </summary>
            WM_KEYDOWN = 0x100,

            /// <summary>
            /// Character message posted by the TranslateMessage function when it translates a WM_KEYDOWN message. See Also 
            /// <see cref="WM_KEYDOWN"/>
            /// </summary>
            WM_CHAR = 0x102,
        }

        /// <summary>
        /// ShowScrollBar
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);

        /// <summary>
        /// The SB_ values are the wBar argument of ShowScrollBar. SB_HORZ and SB_VERT target the
        /// window's standard bars, SB_BOTH targets both at once, and SB_CTL treats hWnd itself as a
        /// scroll bar control.
        /// </summary>
        public static int SB_HORZ = 0;
        public static int SB_VERT = 1;
        public static int SB_CTL = 2;
        public static int SB_BOTH = 3;


    }
}
