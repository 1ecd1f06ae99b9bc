namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
  using System;
  using System.Collections.Generic;
  using System.Text;
  using System.Text.RegularExpressions;

  using Bridevan.Biblioteca.DatabaseLib.DataObject;
  using Caldazo.Psicotropicos.Lib.Reports.DataProviders;

  /// <summary>
  /// Tag que representa registros de uma query que serão renderizados de acordo
  /// com tags internas.
  /// </summary>
  public class RecordsTag : ReportTag
  {
    /// <summary>
    /// Expressão regular que identifica “parametros” dentro do XML.
    /// </summary>
    private static readonly Regex PARAMETER_REGEX = new Regex(
      @"param(?<index>[0-9]+)", RegexOptions.IgnoreCase |
      RegexOptions.Compiled | RegexOptions.Singleline);

    /// <summary>
    /// Inicializa uma nova instância da classe <see cref="RecordsTag" />.
    /// </summary>
    public RecordsTag()
    {
    }

    /// <summary>
    /// Faz o Render as tag e retorna o texto da tag renderizado.
    /// </summary>
    /// <param name="tagInfo">Informação da tag.</param>
    /// <returns>
    /// Texto resultante do render da tag.
    /// </returns>
    public override string RenderText(TagInfo tagInfo)
    {
      string query = tagInfo["query"];
      string provider = tagInfo["provider"];

      // The page length sets how many rows one body pass renders; the whole record block (header,
      // body, footer) repeats once per page, so 10 rows with pagelen 4 give three blocks holding
      // 4, 4 and 2 rows.
      string pageLenght = tagInfo["pagelen"];
      string showEmpty = tagInfo["showempty"];

      bool showEmptyBoolean = false;

      if (showEmpty != null)
      {
        showEmptyBoolean = Convert.ToBoolean(showEmpty);
      }

      int pagelen = 1;
      if (pageLenght != null)
      {
        pagelen = Convert.ToInt32(pageLenght);
      }

      // Zero or negative page lengths are raised to 1, so each body pass always consumes at least
      // one row and the outer loop cannot spin forever while rows remain.
      if (pagelen < 1)
      {
        pagelen = 1;
      }

      // Pega todos os registros
      List<DataObjectRow> rows = null;
      // A provider takes precedence over a query when both attributes are present. If neither is
      // present, rows stays null and the Count check below throws.
      if (provider != null)
      {
        // Tenta criar o provider.
        IReportDataProvider providerObject = (IReportDataProvider)this.GetType().Assembly.CreateInstance(provider);

        if (providerObject == null)
        {
          throw new ReportTagException(
            string.Format("O provider '{0}' não foi encontrado.", provider));
        }

        // Pega os atributos 'paramX'
        List<string> parameters = new List<string>();
        foreach (string attName in tagInfo.AttributeNames)
        {
          Match mat = PARAMETER_REGEX.Match(attName);

          // Attribute names such as "param0" or "Param12" match case-insensitively; the digits
          // after "param" give the intended slot in the argument array.
          if (mat.Success)
          {
            int index = Convert.ToInt32(mat.Groups["index"].Value);
            // The list grows to the index with empty values, so each value lands in its own slot
            // whatever the order of the attributes, and a missing paramN is passed as "".
            while (parameters.Count <= index)
            {
              parameters.Add(string.Empty);
            }
            parameters[index] = tagInfo[attName];
          }
        }

        // Recupera os dados dos provider...
        rows = providerObject.GetData(parameters.ToArray());
      }
      else if (query != null)
      {
        rows = DataObjectRow.Select(query);
      }

      StringBuilder sb = new StringBuilder();
      // Rows are consumed destructively by the body case, so this loop ends once every row has
      // been removed from the list, or after one pass when there is no body.
      if (rows.Count > 0)
      {
        while (rows.Count > 0)
        {
          // Without a body tag no row is consumed, so that content is rendered once.
          int rowsLeft = rows.Count;
          // Pega o template de conteúdo do Body
          string contentText = tagInfo.Content;

          // Offsets of inner tags are taken relative to the end of the opening tag, since
          // contentText holds only the inner content of this tag.
          int startIndex = tagInfo.Interval.BeginTagMatch.Index +
            tagInfo.Interval.BeginTagMatch.Length;

          // Inner tags are replaced from last to first so that each replacement changes only text
          // after the remaining tags and their recorded offsets stay valid.
          for (int tagIndex = tagInfo.InnerTags.Count - 1; tagIndex >= 0;
               tagIndex--)
          {
            ReportTag tag;
            TagInfo info = tagInfo.InnerTags[tagIndex];

            switch (info.Name.ToLower())
            {
              case "header":
                // Substitui a tag pelo seu conteúdo
                tag = new ContentTag();

                // Processa o nó de conteúdo do cabeçalho
                contentText = TagReplacer.Replace(
                  startIndex, info, tag, contentText);
                break;
              case "footer":
                // Substitui a tag pelo seu conteúdo
                tag = new ContentTag();

                // Processa o nó de conteúdo do rodapé
                contentText = TagReplacer.Replace(
                  startIndex, info, tag, contentText);
                break;
              case "datetime":
                // Renderiza a data/hora
                tag = new DateTimeTag();

                contentText = TagReplacer.Replace(
                  startIndex, info, tag, contentText);
                break;
              case "internalproperty":
                // Renderiza a propriedade interna
                tag = new InternalPropertyTag();

                contentText = TagReplacer.Replace(
                  startIndex, info, tag, contentText);
                break;
              case "resimage":
                // Renderiza a imagem de recurso
                tag = new ResImageTag();

                contentText = TagReplacer.Replace(
                  startIndex, info, tag, contentText);
                break;
              case "copyright":
                // Renderiza o copyright
                tag = new CopyrightTag();

                contentText = TagReplacer.Replace(
                  startIndex, info, tag, contentText);
                break;
              case "body":
                // Guarda o conteudo da Body
                StringBuilder bodySB = new StringBuilder();

                // Renderiza cada registro.
                tag = new ContentTag();

                // The condition also checks rows.Count, so the last page can hold fewer than
                // pagelen rows without indexing past the end of the list.
                for (int rowIndex = 0; rowIndex < pagelen && rows.Count > 0;
                     rowIndex++)
                {
                  // Pega o template do Conteúdo da tag Body e fas o replace
                  // das tags internas
                  string bodyContent = info.Content;

                  int bodyStartIndex = info.Interval.BeginTagMatch.Index +
                    info.Interval.BeginTagMatch.Length;

                  // The same back-to-front order keeps the field offsets inside the body template
                  // valid while each one is replaced.
                  for (int i = info.InnerTags.Count - 1; i >= 0; i--)
                  {
                    TagInfo innerTagInfo = info.InnerTags[i];

                    switch (innerTagInfo.Name.ToLower())
                    {
                      case "internalproperty":
                        bodyContent = TagReplacer.Replace(
                          bodyStartIndex, innerTagInfo,
                          new InternalPropertyTag(), bodyContent);
                        break;
                      case "datetime":
                        bodyContent = TagReplacer.Replace(
                          bodyStartIndex, innerTagInfo,
                          new DateTimeTag(), bodyContent);
                        break;
                      case "field":
                        // Pega as tags de campos (field) e "renderiza" a tag.
                        FieldTag ft = new FieldTag(rows[0]);

                        // Faz o Replace do bodyContent
                        bodyContent = TagReplacer.Replace(
                          bodyStartIndex, innerTagInfo, ft, bodyContent);

                        break;
                    }
                  }

                  // Remove o dado que já foi processada da lista
                  rows.RemoveAt(0);

                  // Adiciona o conteúdo da página depois de processar
                  bodySB.Append(bodyContent);
                }

                // Atualiza o conteúdo da tag Body
                contentText = TagReplacer.Replace(startIndex, info,
                  bodySB.ToString(), contentText);
                break;
              // When rows exist, the empty-body section is cleared rather than rendered.
              case "emptybody":
                // Substituí a tag/conteúdo por "vázio"
                tag = new EmptyTag();

                contentText = TagReplacer.Replace(startIndex, info, tag,
                  contentText);
                break;
              // Unknown tag names are replaced by empty text, so unsupported markup does not
              // appear in the output.
              default:
                // Substituí a tag/conteúdo por "vázio"
                tag = new EmptyTag();

                contentText = TagReplacer.Replace(startIndex, info, tag,
                  contentText);
                break;
            }
          }

          sb.Append(contentText);
          if (rows.Count == rowsLeft)
          {
            break;
          }
        }
      }
      else if (showEmptyBoolean)
      {
        // Runs only when no rows came back and showempty is true; otherwise the tag renders as an
        // empty string.
        string contentText = tagInfo.Content;

        int startIndex = tagInfo.Interval.BeginTagMatch.Index +
          tagInfo.Interval.BeginTagMatch.Length;

        for (int tagIndex = tagInfo.InnerTags.Count - 1; tagIndex >= 0;
             tagIndex--)
        {
          ReportTag tag;
          TagInfo info = tagInfo.InnerTags[tagIndex];

          switch (info.Name.ToLower())
          {
            case "emptybody":
              // Pega o template de conteúdo do EmptyBody
              string emptyBodyContent = info.Content;

              int emptyBodyStartIndex = info.Interval.BeginTagMatch.Index +
                info.Interval.BeginTagMatch.Length;

              for (int i = info.InnerTags.Count - 1; i >= 0; i--)
              {
                TagInfo innerTagInfo = info.InnerTags[i];

                switch (innerTagInfo.Name.ToLower())
                {
                  case "datetime":
                    tag = new DateTimeTag();
                    emptyBodyContent = TagReplacer.Replace(emptyBodyStartIndex,
                      innerTagInfo, tag, emptyBodyContent);
                    break;
                  case "internalproperty":
                    tag = new InternalPropertyTag();
                    emptyBodyContent = TagReplacer.Replace(emptyBodyStartIndex,
                      innerTagInfo, tag, emptyBodyContent);
                    break;
                }
              }

              // Atualiza o conteúdo da tag EmptyBody
              contentText = TagReplacer.Replace(startIndex, info,
                  emptyBodyContent, contentText);
              break;
            case "header":
              // Substitui a tag pelo seu conteúdo
              tag = new ContentTag();

              // Processa o nó de conteúdo do cabeçalho
              contentText = TagReplacer.Replace(startIndex, info, tag,
                  contentText);
              break;
            case "footer":
              // Substitui a tag pelo seu conteúdo
              tag = new ContentTag();

              // Processa o nó de conteúdo do rodapé
              contentText = TagReplacer.Replace(startIndex, info, tag,
                  contentText);
              break;
            case "datetime":
              // Renderiza a data/hora
              tag = new DateTimeTag();

              contentText = TagReplacer.Replace(startIndex, info, tag,
                  contentText);
              break;
            case "internalproperty":
              // Renderiza a propriedade interna
              tag = new InternalPropertyTag();

              contentText = TagReplacer.Replace(startIndex, info, tag,
                  contentText);
              break;
            case "resimage":
              // Renderiza a imagem de recurso
              tag = new ResImageTag();

              contentText = TagReplacer.Replace(startIndex, info, tag,
                  contentText);
              break;
            default:
              // Substituí a tag/conteúdo por "vázio"
              tag = new EmptyTag();

              contentText = TagReplacer.Replace(startIndex, info, tag,
                  contentText);
              break;
          }
        }

        sb.Append(contentText);
      }

      return sb.ToString();
    }
  }
}
