/*
 * Turns an SVG path-data string into a WinUI PathGeometry in two passes. Tokenize splits the text
 * into command letters and numbers. Parse then walks that list with a shared index, starting one
 * figure per move command and adding one segment per drawing command. Between commands it tracks
 * the current point, the figure's start point, the last command and the last control point, which
 * the smooth curves S and T reflect.
 */
using Microsoft.UI.Xaml.Media;
using System.Globalization;
using Windows.Foundation;

namespace JalneTec.RalriTia.Panels.Renderer.Icons
{
    /// <summary>
    /// Parser for SVG path data (M L H V C S Q T A Z in both cases, comma/space
    /// separated signed decimals with optional exponent, incl. "1.5.5"-style
    /// runs) directly into a WinUI PathGeometry.
    /// </summary>
    public static class GeometryParser
    {
        /// <summary>
        /// Malformed input ends in an exception. An unknown letter, or a number before any command,
        /// throws FormatException, and a command short of arguments makes Next read past the list,
        /// which throws ArgumentOutOfRangeException.
        /// </summary>
        public static Geometry Parse(string data)
        {
            var geometry = new PathGeometry();
            PathFigure? figure = null;
            var tokens = Tokenize(data);
            var index = 0;
            double Next() => tokens[index++].Number;
            char command = ' ';
            var current = new Point();
            var figureStart = new Point();
            var lastControl = new Point();
            var lastCommand = ' ';

            while (index < tokens.Count)
            {
                // A number with no new letter repeats the previous command. After a move, the
                // repeated pairs become lines, so "M 0 0 10 10" moves to the origin and then draws
                // a line to (10,10).
                if (tokens[index].IsCommand) command = tokens[index++].Command;
                else if (command == 'M') command = 'L';
                else if (command == 'm') command = 'l';

                var relative = char.IsLower(command);
                // Rel reads current when it is called, and each branch updates current only after
                // all its points are built. So every point of a relative segment is an offset from
                // the segment's start: at (5,5), "c 1 0 2 0 3 0" gives controls (6,5) and (7,5)
                // and end (8,5).
                Point Rel(double x, double y) => relative ? new Point(current.X + x, current.Y + y) : new Point(x, y);

                switch (char.ToUpperInvariant(command))
                {
                    case 'M':
                        var moveTo = Rel(Next(), Next());
                        // Each move opens a new unfilled, open figure, and later drawing commands
                        // append to whichever figure was created last.
                        figure = new PathFigure { StartPoint = moveTo, IsClosed = false, IsFilled = false };
                        geometry.Figures.Add(figure);
                        current = figureStart = moveTo;
                        break;
                    case 'L':
                    {
                        var point = Rel(Next(), Next());
                        figure!.Segments.Add(new LineSegment { Point = point });
                        current = point;
                        break;
                    }
                    case 'H':
                    {
                        var x = Next();
                        var point = new Point(relative ? current.X + x : x, current.Y);
                        figure!.Segments.Add(new LineSegment { Point = point });
                        current = point;
                        break;
                    }
                    case 'V':
                    {
                        var y = Next();
                        var point = new Point(current.X, relative ? current.Y + y : y);
                        figure!.Segments.Add(new LineSegment { Point = point });
                        current = point;
                        break;
                    }
                    case 'C':
                    {
                        var c1 = Rel(Next(), Next());
                        var c2 = Rel(Next(), Next());
                        var end = Rel(Next(), Next());
                        figure!.Segments.Add(new BezierSegment { Point1 = c1, Point2 = c2, Point3 = end });
                        lastControl = c2;
                        current = end;
                        break;
                    }
                    case 'S':
                    {
                        // After C or S, the first control point mirrors the previous second
                        // control through the current point: current (10,10) and last control
                        // (8,6) give (12,14). After any other command it is the current point.
                        var c1 = (char.ToUpperInvariant(lastCommand) == 'C' || char.ToUpperInvariant(lastCommand) == 'S')
                            ? new Point(2 * current.X - lastControl.X, 2 * current.Y - lastControl.Y)
                            : current;
                        var c2 = Rel(Next(), Next());
                        var end = Rel(Next(), Next());
                        figure!.Segments.Add(new BezierSegment { Point1 = c1, Point2 = c2, Point3 = end });
                        lastControl = c2;
                        current = end;
                        break;
                    }
                    case 'Q':
                    {
                        var c = Rel(Next(), Next());
                        var end = Rel(Next(), Next());
                        figure!.Segments.Add(new QuadraticBezierSegment { Point1 = c, Point2 = end });
                        lastControl = c;
                        current = end;
                        break;
                    }
                    case 'T':
                    {
                        // Same reflection as S, but it follows only Q or T. T stores its inferred
                        // control, so a chain of T commands keeps reflecting.
                        var c = (char.ToUpperInvariant(lastCommand) == 'Q' || char.ToUpperInvariant(lastCommand) == 'T')
                            ? new Point(2 * current.X - lastControl.X, 2 * current.Y - lastControl.Y)
                            : current;
                        var end = Rel(Next(), Next());
                        figure!.Segments.Add(new QuadraticBezierSegment { Point1 = c, Point2 = end });
                        lastControl = c;
                        current = end;
                        break;
                    }
                    case 'A':
                    {
                        // Arguments come in SVG order: radii, rotation, the two flags, then the
                        // end point. Any nonzero flag counts as set, and negative radii are used
                        // by their magnitude.
                        var rx = Next(); var ry = Next(); var rotation = Next();
                        var largeArc = Next() != 0; var sweep = Next() != 0;
                        var end = Rel(Next(), Next());
                        figure!.Segments.Add(new ArcSegment
                        {
                            Size = new Size(Math.Abs(rx), Math.Abs(ry)),
                            RotationAngle = rotation,
                            IsLargeArc = largeArc,
                            SweepDirection = sweep ? SweepDirection.Clockwise : SweepDirection.Counterclockwise,
                            Point = end
                        });
                        current = end;
                        break;
                    }
                    case 'Z':
                        // Closing returns the pen to the figure's start, but drawing commands with
                        // no new move still append to this closed figure.
                        if (figure is not null) figure.IsClosed = true;
                        current = figureStart;
                        break;
                    default:
                        throw new FormatException($"Unknown path command '{command}' in '{data}'.");
                }
                lastCommand = command;
            }
            return geometry;
        }

        private readonly record struct Token(bool IsCommand, char Command, double Number);

        /// <summary>
        /// Whitespace and commas only separate tokens, and every letter becomes a command token. A
        /// number is an optional sign, digits, at most one dot before any exponent, and at most one
        /// exponent with its own optional sign.
        /// </summary>
        private static List<Token> Tokenize(string data)
        {
            var tokens = new List<Token>();
            var i = 0;
            while (i < data.Length)
            {
                var c = data[i];
                if (char.IsWhiteSpace(c) || c == ',') { i++; continue; }
                if (char.IsLetter(c)) { tokens.Add(new Token(true, c, 0)); i++; continue; }
                if (c == '+' || c == '-' || c == '.' || char.IsDigit(c))
                {
                    var start = i;
                    // A sign can only start a number, so "10-5" gives 10 and -5.
                    if (data[i] == '+' || data[i] == '-') i++;
                    var hasDot = false;
                    var hasExp = false;
                    while (i < data.Length)
                    {
                        var ch = data[i];
                        if (char.IsDigit(ch)) i++;
                        else if (ch == '.' && !hasDot && !hasExp) { hasDot = true; i++; }
                        else if ((ch == 'e' || ch == 'E') && !hasExp) { hasExp = true; i++; if (i < data.Length && (data[i] == '+' || data[i] == '-')) i++; }
                        else break;
                    }
                    if (i == start) throw new FormatException($"Unexpected character '{c}' in '{data}'.");
                    // Parsing uses the invariant culture, so the dot is the decimal separator
                    // whatever the user's locale. A bare "-" or "." gets through the loop and
                    // makes double.Parse throw FormatException.
                    tokens.Add(new Token(false, ' ', double.Parse(data.AsSpan(start, i - start), CultureInfo.InvariantCulture)));
                    continue;
                }
                throw new FormatException($"Unexpected character '{c}' in '{data}'.");
            }
            return tokens;
        }
    }
}
