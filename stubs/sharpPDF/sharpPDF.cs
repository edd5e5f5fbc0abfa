// Replacement for the sharpPDF library (not its code): only what src/Juego.cs calls, written from
// its calls; PdfPig does the real work of building the PDF.
using System;
using System.Collections.Generic;
using System.IO;
using sharpPDF.Enumerators;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace sharpPDF.Enumerators {
	public enum predefinedFont { csHelveticaBold }
	public enum predefinedColor { csBlack }
}

namespace sharpPDF {
	public class pdfColor {
		public readonly byte r, g, b;
		public pdfColor(predefinedColor color) { r = g = b = 0; }
	}

	public class pdfDocument {
		readonly string title, author;
		readonly List<pdfPage> pages = new List<pdfPage>();

		public pdfDocument(string title, string author, bool unused) {
			this.title = title;
			this.author = author;
		}

		public pdfPage addPage(int height, int width) {
			pdfPage page = new pdfPage(height, width);
			pages.Add(page);
			return page;
		}

		public void createPDF(string path) => File.WriteAllBytes(path, Build());

		public string createPDFmemory() => "data:application/pdf;base64," + Convert.ToBase64String(Build());

		byte[] Build() {
			using PdfDocumentBuilder builder = new PdfDocumentBuilder();
			builder.DocumentInformation.Title = title;
			builder.DocumentInformation.Author = author;
			PdfDocumentBuilder.AddedFont helveticaBold = builder.AddStandard14Font(Standard14Font.HelveticaBold);
			foreach (pdfPage page in pages) page.Draw(builder.AddPage(page.width, page.height), helveticaBold);
			return builder.Build();
		}
	}

	/// <summary>Its images are drawn first, as the background, then its texts in order.</summary>
	public class pdfPage {
		public readonly int height, width;
		readonly List<Action<PdfPageBuilder>> images = new List<Action<PdfPageBuilder>>();
		readonly List<Action<PdfPageBuilder, PdfDocumentBuilder.AddedFont>> texts = new List<Action<PdfPageBuilder, PdfDocumentBuilder.AddedFont>>();

		internal pdfPage(int height, int width) {
			this.height = height;
			this.width = width;
		}

		public void addText(string text, int x, int y, predefinedFont font, int size, pdfColor color) =>
			texts.Add((page, f) => {
				page.SetTextAndFillColor(color.r, color.g, color.b);
				page.AddText(text, size, new PdfPoint(x, y), f);
			});

		/// <summary>A JPEG or PNG image stretched over the box of the given size, its lower left corner at (x, y).</summary>
		public void addImage(byte[] image, int pixelHeight, int pixelWidth, int x, int y, int height, int width) {
			PdfRectangle box = new PdfRectangle(x, y, x + width, y + height);
			bool png = image.Length > 3 && image[0] == 0x89 && image[1] == 'P' && image[2] == 'N' && image[3] == 'G';
			images.Add(page => {
				if (png) page.AddPng(image, box);
				else page.AddJpeg(image, box);
			});
		}

		internal void Draw(PdfPageBuilder page, PdfDocumentBuilder.AddedFont font) {
			images.ForEach(draw => draw(page));
			texts.ForEach(draw => draw(page, font));
		}
	}
}
