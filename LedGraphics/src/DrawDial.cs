/*
 * Renders an analogue clock face with System.Drawing: a scale of 60 minute marks and 12 hour marks
 * around the centre, plus hour, minute and second hands, with hand angles given clockwise from
 * twelve. GetDialAllBmp builds a frame set: the scale alone, then 60 positions for each hand, each
 * hand alone on black. DrawNowDial composes a single image for the current clock time. Each
 * drawing method moves the Graphics origin to the centre, draws, then translates back, so one
 * Graphics can be passed through several calls in turn. The scale methods clear the canvas to
 * black, so they must run before any hand is drawn. LedResource is a strongly typed accessor that
 * looks up named strings from the assembly's embedded resources.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace LedGraphics
{
    /// <summary>
    /// 表盘 绘图辅助类
    /// 用于绘制表盘(默认包括 刻度 及 默认指针)
    /// </summary>   
    public class DrawDial
    {
        /// <summary>
        /// 图像指針種類(左端排列Default) 
        /// </summary>
        public static HandType[] HandTypeList = {HandType.Default 
                                                ,HandType.Line
                                                ,HandType.Hand
                                                ,HandType.Mode1
                                                ,HandType.Mode2
                                                ,HandType.Mode3};
        /// <summary>
        /// 目盛(字盤)の図像種類(左端排列Default)
        /// </summary>
        public static ScaleType[] DialTypeList = {ScaleType.Default
                                                , ScaleType.Line
                                                , ScaleType.Spot};
        /// <summary>
        /// 指定された動画の各フレームの画像型オブジェクト
        /// </summary>        
        /// <param name="dialtyp">表示板情報の目盛種類</param>
        /// <param name="handtyp">表示板情報の指針種類</param>
        /// <param name="siz">画像長さ</param>
        /// <param name="dcol">目盛の色情報</param>
        /// <param name="hcol">時針の色情報</param>
        /// <param name="mcol">分針の色情報</param>
        /// <param name="scol">秒針の色情報</param>
        /// <param name="SecondDiameter">目盛刻度直径(秒)</param>
        /// <param name="HourDiameter">目盛刻度直径(時)</param>
        /// <param name="ScaleReinforce">目盛刻度強化</param>
        /// <param name="Scal0369">刻度附加値(分（含時）)</param>
        /// <returns></returns>  
        public static List<Bitmap> GetDialAllBmp(ScaleType dialtyp, HandType handtyp,
            Size siz, Color dcol, Color hcol, Color mcol, Color scol,
            int SecondDiameter,int HourDiameter,int ScaleReinforce,int Scal0369)
        {
            // Collects the frames in a fixed order: index 0 is the scale, 1–60 the hour hand,
            // 61–120 the minute hand and 121–180 the second hand, 181 bitmaps in all. The caller
            // owns every bitmap in the list and must dispose them.
            List<Bitmap> bl = new List<Bitmap>();
            // One working canvas is reused for every frame. Only clones of it go into the list.
            Bitmap bmp = new Bitmap(siz.Width, siz.Height);

            //画像
            Graphics g = Graphics.FromImage(bmp);
            // DrawScale clears to black itself, so the new bitmap needs no clearing before the
            // scale is drawn.
            DrawDial.DrawScale(dialtyp,
                    siz, dcol, g,SecondDiameter,HourDiameter,
                    ScaleReinforce, Scal0369);
            // The clone keeps a copy of the current pixels, so later drawing on bmp does not
            // change the stored frame.
            bl.Add((Bitmap)bmp.Clone());

            //背景
            g.Clear(Color.Black);

            //時針(60)
            double ary = Math.PI * 2 / 12 / 5;
            // ary is 2π/60, a 6° step. Hour frame i puts the hand at i × 6°, which is i/5 of an
            // hour past twelve, so neighbouring hour frames are 12 minutes apart.
            for (int i = 0; i < 60; i++)
            {
                DrawHandHour(handtyp, siz, hcol, g, i * ary);
                bl.Add((Bitmap)bmp.Clone());
                // A fresh Graphics per frame starts each frame from default Graphics state. The
                // black clear that follows wipes the previous hand, so each frame holds exactly
                // one hand.
                g.Dispose();
                g = Graphics.FromImage(bmp);
                g.Clear(Color.Black);
            }

            //分針(60)
            for (int i = 0; i < 60; i++)
            {
                // Same 6° step as the hour loop, so the frame at index 61 + i shows the minute
                // hand at minute i.
                DrawHandMinute(handtyp, siz, mcol, g, i * ary);
                bl.Add((Bitmap)bmp.Clone());//Add
                g.Dispose();
                g = Graphics.FromImage(bmp);//new
                g.Clear(Color.Black);//clear
            }

            //秒針(60)
            for (int i = 0; i < 60; i++)
            {
                // The frame at index 121 + i shows the second hand at second i.
                DrawHandSecond(handtyp, siz, scol, g, i * ary);
                bl.Add((Bitmap)bmp.Clone());
                g.Dispose();
                g = Graphics.FromImage(bmp);
                g.Clear(Color.Black);
            }

            // Only the working Graphics and canvas are released. The clones already in the list
            // stay usable.
            g.Dispose();
            bmp.Dispose();
            return bl;
        }
        /// <summary>
        /// 現在時刻図像
        /// </summary>
        /// <param name="scaletyp">表示板情報の目盛種類</param>
        /// <param name="handtyp">表示板情報の指針情報</param>
        /// <param name="siz">長さ</param>
        /// <param name="dcol">目盛の色情報</param>
        /// <param name="hcol">時針の色情報</param>
        /// <param name="mcol">分針の色情報</param>
        /// <param name="scol">秒針の色情報</param>
        /// <param name="SecondDiameter">目盛刻度直径(秒)</param>
        /// <param name="HourDiameter">目盛刻度直径(時)</param>
        /// <param name="ScaleReinforce">目盛刻度強化</param>
        /// <param name="Scal0369">刻度附加値(分（含時）)</param>
        /// <returns></returns>
        public static Bitmap DrawNowDial(ScaleType scaletyp, HandType handtyp,
            Size siz, Color dcol, Color hcol, Color mcol, Color scol, 
            int SecondDiameter, int HourDiameter, int ScaleReinforce,int Scal0369)
        {
            // The returned bitmap belongs to the caller. Only the Graphics is disposed here.
            Bitmap bmp = new Bitmap(siz.Width, siz.Height);
            Graphics g = Graphics.FromImage(bmp);

            //画像滑らかに
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The scale clears the canvas to black, so it has to come first. The hands drawn
            // afterwards sit on top of it.
            DrawDial.DrawScale(scaletyp,
                siz, dcol, g, SecondDiameter, HourDiameter,
                ScaleReinforce, Scal0369);

            // Reads the system clock at the moment of the call.
            DrawDial.DrawNowHand(handtyp, siz, hcol, mcol, scol, g);

            g.Dispose();
            return bmp;
        }
        /// <summary>
        /// 目盛情報上の図像に基づいて、目盛を描く。
        /// </summary>
        /// <param name="typ"> 目盛情報上の図像</param>
        /// <param name="siz">長さ</param>
        /// <param name="col">色情報</param>
        /// <param name="g"></param>
        public static void DrawScale(ScaleType typ, SizeF siz, Color col, Graphics g)
        {
            //画图模式
            g.SmoothingMode = SmoothingMode.HighSpeed;
            //图像插值方式
            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            // Wipes anything already on the Graphics. The scale is always the bottom layer.
            g.Clear(Color.Black);

            SolidBrush b = new SolidBrush(col);
            double ary, len;
            // All mark sizes come from the width alone. For width 64: hour = 64/20 + 0.5 = 3.7,
            // abs = 2.7 and sec ≈ 1.23.
            Rectangle rect;

            //hour
            float hour = (float)(siz.Width / 20f + 0.5);
            //abs
            float abs = hour - 1f;
            //sec
            float sec = hour / 3f;

            //圆点模式
            bool circleMode = (typ == ScaleType.Spot);

            //sec--------------------------------------------------
            if (sec > 1f)
            {
                // Minute dots sit on a circle inset by abs. For width 64 the radius is 32 − 2.7 =
                // 29.3.
                len = siz.Width / 2d - abs;
                // 坐标移动
                g.TranslateTransform(siz.Width / 2f - sec, siz.Height / 2f - sec);
                // 60 steps of 6°, one per minute mark.
                ary = Math.PI * 2 / 12 / 5;
                for (int i = 0; i < 60; i++)
                {
                    // Every fifth position is skipped because the hour marks occupy those places.
                    if (i % 5 != 0)
                    {
                        // x comes from sin and y from cos, so i = 0 lies straight below the centre
                        // and i = 15 lies to its right. Because the origin was shifted by sec,
                        // each square ends at its ring point. At width 64 the squares are
                        // (int)1.23 = 1 px.
                        rect = new Rectangle((int)(len * Math.Sin(i * ary) + 0.5),
                                             (int)(len * Math.Cos(i * ary) + 0.5), (int)sec, (int)sec);
                        // Only Spot gives round marks. Default and Line both draw squares.
                        if (circleMode) g.FillEllipse(b, rect);
                        else g.FillRectangle(b, rect);
                    }
                }
                // Undoes the shift exactly, so the next section starts from the caller's
                // transform.
                g.TranslateTransform(-(siz.Width / 2f - sec), -(siz.Height / 2f - sec));
            }

            //hour--------------------------------------------------
            if (hour > 1f)
            {
                float o;
                // o is half the mark plus half a pixel, which roughly centres each hour mark on
                // its ring point. For width 64, o = 2.35 and the mark is 3 px. o is held at no
                // less than 1.
                o = hour / 2f + 0.5f;
                if (o < 1) o = 1;
                // 坐标移动
                g.TranslateTransform(siz.Width / 2f - o, siz.Height / 2f - o);
                ary = Math.PI * 2 / 12;
                // The hour ring is inset by the hour size: 32 − 3.7 = 28.3 for width 64.
                len = siz.Width / 2d - hour;
                for (int i = 0; i < 12; i++)
                {
                    // Example at width 64 with i = 3 (90°): x = (int)(28.3 + 0.5) = 28 and y =
                    // (int)(≈0 + 0.5) = 0.
                    int x = (int)(len * Math.Sin(i * ary) + 0.5);
                    int y = (int)(len * Math.Cos(i * ary) + 0.5);
                    //===========================视觉修正必要な場合
                    if (i == 0 || i == 6 || i == 5 || i == 1)
                    {
                        // Positions 0, 1, 5 and 6 shift one pixel right.
                        x = x + 1;
                    }
                    else if (i == 3 || i == 9 || i == 2 || i == 10)
                    {
                        // Positions 2, 3, 9 and 10 shift one pixel down. Positions 4, 7, 8 and 11
                        // are left as computed.
                        y = y + 1;
                    }
                    // The size is truncated, so 3.7 becomes a 3-pixel mark.
                    rect = new Rectangle(x, y, (int)hour, (int)hour);
                    if (circleMode) g.FillEllipse(b, rect);
                    else g.FillRectangle(b, rect);
                }
                // Restores the origin moved by o.
                g.TranslateTransform(-(siz.Width / 2f - o), -(siz.Height / 2f - o));
            }

            //0369强调
            if (abs > hour)
            {
                float o;
                o = abs / 2f;
                if (o < 1) o = 1;
                // 坐标移动
                g.TranslateTransform(siz.Width / 2f - o, siz.Height / 2f - o);
                ary = Math.PI / 2;
                len = siz.Width / 2d - hour;
                for (int i = 0; i < 12; i++)
                {
                    int x = (int)(len * Math.Sin(i * ary) + 0.5);
                    int y = (int)(len * Math.Cos(i * ary) + 0.5);
                    //===========================视觉修正必要な場合
                    if (i == 0 || i == 6 || i == 5 || i == 1)
                    {
                        x = x + 1;
                    }
                    else if (i == 3 || i == 9 || i == 2 || i == 10)
                    {
                        y = y + 1;
                    }
                    rect = new Rectangle(x, y, (int)abs, (int)abs);
                    if (circleMode) g.FillEllipse(b, rect);
                    else g.FillRectangle(b, rect);
                }
                g.TranslateTransform(-(siz.Width / 2f - o), -(siz.Height / 2f - o));
            }
            // Releases the brush created for this scale.
            b.Dispose();
        }

        /// <summary> 目盛情報上の図像に基づいて、目盛を描く。指定直径も有り(秒と時) </summary>
        /// <param name="typ"> 目盛情報上の図像</param>
        /// <param name="siz">長さ</param>
        /// <param name="col">色情報</param>
        /// <param name="g"></param>
        /// <param name="SecondDiameter">目盛刻度直径(秒)</param>
        /// <param name="HourDiameter">目盛刻度直径(時)</param>
        /// <param name="ScaleReinforce">目盛刻度強化</param>
        /// <param name="Scal0369">刻度附加値(分（含時）)</param>
        public static void DrawScale(ScaleType typ, SizeF siz, Color col, Graphics g, 
            int SecondDiameter,int HourDiameter,int ScaleReinforce,int Scal0369)
        {
            //画图模式
            g.SmoothingMode = SmoothingMode.HighSpeed;
            //图像插值方式
            //显示出来的图像质量会比较低，需细微的差别时多数选用此参数     
            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            // Wipes anything already on the Graphics, as the other overload does, so this scale is
            // also the bottom layer.
            g.Clear(Color.Black);      

            SolidBrush b = new SolidBrush(col);
            // Default sizes follow the width, as in the other overload (width 64: hour 3.7, sec ≈
            // 1.23). Any SecondDiameter or HourDiameter above zero replaces them outright. abs
            // equals hour unless Scal0369 is positive; for example, hour 3.7 with Scal0369 2 gives
            // abs 5.7.
            double ary, len;

            //hour
            float hour = siz.Width / 20f + 0.5f;
            //sec
            float sec = hour / 3f;
            //秒刻度
            if (SecondDiameter > 0) { sec = SecondDiameter; }                       
            //时刻度
            if (HourDiameter > 0) { hour = HourDiameter; }      
            //abs
            float abs =  hour ;
            //0369强调
            if (Scal0369 > 0) { abs = hour + Scal0369; }
            
            // Only Spot selects ellipses. Default, Line and any other value fall into the square
            // branch.
            bool circleMode = false;
            switch (typ)
            {
                case ScaleType.Default:
                    break;
                case ScaleType.Line:
                    break;
                case ScaleType.Spot:
                    circleMode = true;
                    break;
            }

            // The square branch returns on its own, so everything after it runs only in Spot mode.
            if (!circleMode)
            {
                //sec--------------------------------------------------
                if (sec > 0f)
                {
                    // The ring radius here is the full half-width plus ScaleReinforce, with no
                    // inset. A positive value pushes marks outward and a negative one pulls them
                    // in: width 64 with −3 gives 29.
                    len = siz.Width / 2d;
                    // 坐标移动
                    g.TranslateTransform(siz.Width / 2f - sec, siz.Height / 2f - sec);
                    ary = Math.PI * 2 / 12 / 5;
                    // 60 steps of 2π/60 (6°) each; every fifth position is skipped for the hour
                    // marks.
                    for (int i = 0; i < 60; i++)
                    {
                        if (i % 5 != 0)
                        {
                            // Because the origin was shifted by sec, each square ends at its ring
                            // point rather than being centred on it.
                            g.FillRectangle(b,
                                new Rectangle((int)(((len+ScaleReinforce) * Math.Sin(i * ary) + 0.5)), 
                                              (int)(((len+ScaleReinforce) * Math.Cos(i * ary) + 0.5)), (int)sec, (int)sec));
                        }
                    }
                    // Restores the origin moved by sec.
                    g.TranslateTransform(-(siz.Width / 2f - sec), -(siz.Height / 2f - sec));
                }

                //hour--------------------------------------------------
                if (hour > 0f)
                {
                    float o;
                    // Half the hour size plus half a pixel roughly centres each hour square on its
                    // ring point. o is held at no less than 1.
                    o = hour / 2f + 0.5f;
                    if (o < 1) o = 1;
                    // 坐标移动
                    g.TranslateTransform(siz.Width / 2f - o, siz.Height / 2f - o);
                    ary = Math.PI * 2 / 12;
                    len = siz.Width / 2d;
                    for (int i = 0; i < 12; i++)
                    {
                        // Truncated to whole pixels before being stored as float, so the one-pixel
                        // nudges below keep the marks on whole pixels.
                        float x = (int)(((len + ScaleReinforce) * Math.Sin(i * ary) + 0.5));
                        float y = (int)(((len + ScaleReinforce) * Math.Cos(i * ary) + 0.5));
                        //===========================视觉修正必要な場合
                        //整数がないタップ
                        if (i == 0 || i == 6 || i == 5 || i == 1)
                        {
                            // Hour positions 0, 1, 5 and 6 move one pixel right.
                            x = x + 1;
                        }
                        else if (i == 3 || i == 9 || i == 2 || i == 10)//整数がない竖直方向
                        {
                            // Hour positions 2, 3, 9 and 10 move one pixel down.
                            y = y + 1;
                        }
                        //===========================视觉修正必要な場合                    
                        g.FillRectangle(b, new Rectangle((int)x, (int)y, (int)hour, (int)hour));
                    }
                    // Restores the origin moved by o.
                    g.TranslateTransform(-(siz.Width / 2f - o), -(siz.Height / 2f - o));
                }
                //0369强调
                if (abs > hour)
                {
                    float o;
                    // abs/2 centres the larger squares on the same ring points as the hour marks,
                    // drawn over them. Width 64 with Scal0369 2: abs 5.7, o 2.85, giving 5-pixel
                    // squares.
                    o = abs / 2f;
                    if (o < 1) o = 1;
                    // 坐标移动
                    g.TranslateTransform(siz.Width / 2f - o, siz.Height / 2f - o);
                    // Only the hour positions 0, 3, 6 and 9 (below, right, above and left of the
                    // centre), each once, with the same nudges as their hour marks.
                    ary = Math.PI * 2 / 12;
                    len = siz.Width / 2d;
                    for (int i = 0; i < 12; i += 3)
                    {
                        float x = (int)(((len + ScaleReinforce) * Math.Sin(i * ary) + 0.5));
                        float y = (int)(((len + ScaleReinforce) * Math.Cos(i * ary) + 0.5));
                        //===========================视觉修正必要な場合
                        //整数がないタップ
                        if (i == 0 || i == 6 || i == 5 || i == 1)
                        {
                            x = x + 1;
                        }
                        else if (i == 3 || i == 9 || i == 2 || i == 10)//整数がない竖直方向
                        {
                            y = y + 1;
                        }
                        //===========================视觉修正必要な場合                    
                        g.FillRectangle(b, new Rectangle((int)x, (int)y, (int)abs, (int)abs));
                    }
                    g.TranslateTransform(-(siz.Width / 2f - o), -(siz.Height / 2f - o));
                }

                // The brush is released here because the square branch returns early.
                b.Dispose();
                return;
            }

            //sec--------------------------------------------------
            if (sec > 1f)
            {
                // In Spot mode the size checks are above 1 rather than above 0, so sizes of one
                // pixel or less draw nothing.
                len = siz.Width / 2d;
                // 坐标移动
                g.TranslateTransform(siz.Width / 2f - sec, siz.Height / 2f - sec);
                ary = Math.PI * 2 / 12 / 5;
                for (int i = 0; i < 60; i++)
                {
                    if (i % 5 != 0)
                    {
                        // Each dot fills the sec × sec box that ends at its ring point.
                        g.FillEllipse(b,
                            new Rectangle((int)(((len + ScaleReinforce) * Math.Sin(i * ary) + 0.5)),
                                          (int)(((len + ScaleReinforce) * Math.Cos(i * ary) + 0.5)), (int)sec, (int)sec));
                    }
                }
                // Restores the origin moved by sec.
                g.TranslateTransform(-(siz.Width / 2f - sec), -(siz.Height / 2f - sec));
            }

            //hour--------------------------------------------------
            if (hour > 1f)
            {
                float o;
                // The same centring offset as the square hour marks, held at no less than 1.
                o = hour / 2f + 0.5f;
                if (o < 1) o = 1;
                // 坐标移动
                g.TranslateTransform(siz.Width / 2f - o, siz.Height / 2f - o);
                ary = Math.PI * 2 / 12;
                len = siz.Width / 2d;
                for (int i = 0; i < 12; i++)
                {
                    float x = (int)(((len + ScaleReinforce) * Math.Sin(i * ary) + 0.5));
                    float y = (int)(((len + ScaleReinforce) * Math.Cos(i * ary) + 0.5));
                    //===========================视觉修正必要な場合
                    //整数がないタップ
                    if (i == 0 || i == 6 || i == 5 || i == 1)
                    {
                        x = x + 1;
                    }
                    else if (i == 3 || i == 9 || i == 2 || i == 10)//整数がない竖直方向
                    {
                        y = y + 1;
                    }
                    //===========================视觉修正必要な場合                    
                    g.FillEllipse(b, new Rectangle((int)x, (int)y, (int)hour, (int)hour));
                }
                // Restores the origin moved by o.
                g.TranslateTransform(-(siz.Width / 2f - o), -(siz.Height / 2f - o));
            }
            //0369强调
            if (abs > hour)
            {
                float o;
                // The emphasis circles are centred like the square emphasis marks; they appear
                // only when Scal0369 made abs larger than hour.
                o = abs / 2f;
                if (o < 1) o = 1;
                // 坐标移动
                g.TranslateTransform(siz.Width / 2f - o, siz.Height / 2f - o);
                ary = Math.PI * 2 / 12;
                len = siz.Width / 2d;
                for (int i = 0; i < 12; i += 3)
                {
                    float x = (int)(((len + ScaleReinforce) * Math.Sin(i * ary) + 0.5));
                    float y = (int)(((len + ScaleReinforce) * Math.Cos(i * ary) + 0.5));
                    //===========================视觉修正必要な場合
                    //整数がないタップ
                    if (i == 0 || i == 6 || i == 5 || i == 1)
                    {
                        x = x + 1;
                    }
                    else if (i == 3 || i == 9 || i == 2 || i == 10)//整数がない竖直方向
                    {
                        y = y + 1;
                    }
                    //===========================视觉修正必要な場合                    
                    g.FillEllipse(b, new Rectangle((int)x, (int)y, (int)abs, (int)abs));
                }
                g.TranslateTransform(-(siz.Width / 2f - o), -(siz.Height / 2f - o));
            }
            // Releases the brush used in Spot mode.
            b.Dispose();
        }

        /// <summary>
        /// 当前显示指针绘制
        /// </summary>
        /// <param name="typ">指针以外情報</param>
        /// <param name="siz">长さ</param>
        /// <param name="hcol">时针色情报</param>
        /// <param name="mcol">分针色</param>
        /// <param name="scol">秒针色</param>
        /// <param name="g"></param>
        public static void DrawNowHand(HandType typ, SizeF siz, Color hcol, 
            Color mcol, Color scol, Graphics g)
        {
            int h, m, s;
            // A single clock read means all three hands show the same instant.
            DateTime now = DateTime.Now;
            h = now.Hour;
            m = now.Minute;
            s = now.Second;

            double arc, ry;
            ry = Math.PI * 2 / 12; //1小时
            // Hours 0–23 work because 13 o'clock is a full turn past 1. At 15:30: 15 × 30° + 30 ×
            // 0.5° = 465°, which draws the same as 105°.
            arc = h * ry + m * ry / 60d;
            // Hour first, then minute, then second, so the second hand lies on top.
            DrawHandHour(typ, siz, hcol, g, arc);
            // ry becomes 6°, shared by the minute and second angles. For example, 45 s gives 270°.
            ry = Math.PI * 2 / (12 * 5); //1分钟
            arc = m * ry;
            DrawHandMinute(typ, siz, mcol, g, arc);
            arc = s * ry;
            DrawHandSecond(typ, siz, scol, g, arc);
        }

        /// <summary>
        /// 当前长针绘制
        /// </summary>
        /// <param name="typ">指针以外情報</param>
        /// <param name="siz">长さ</param>
        /// <param name="col">色情报</param>
        /// <param name="g"></param>
        /// <param name="arc">绘制角度</param>
        public static void DrawHandHour(HandType typ, SizeF siz, Color col, 
            Graphics g, double arc)
        {
            // The incoming arc is clockwise from twelve. Subtracting a quarter turn maps it to the
            // angle where 0 points right, so its cos and sin give screen x and y with y downward.
            //原角度补正(-90도)
            arc -= Math.PI / 2;
            g.SmoothingMode = SmoothingMode.HighSpeed;
            //图像插值方式
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            // 坐标移动
            g.TranslateTransform(siz.Width / 2f, siz.Height / 2f);

            Pen p;
            // The brush lives for the whole call. Each Pen is created and disposed inside its own
            // branch.
            SolidBrush b = new SolidBrush(col);
            double len;
            // Width 64 gives sec ≈ 2.63, sec2 ≈ 1.32, rdowm ≈ 3.63, len ≈ 28.37 and len2 ≈ 26.37.
            float sec = (float)(siz.Width / 30f + 0.5);
            float sec2 = sec / 2f;
            
            float rdowm = sec + 1;
            
            len = siz.Width / 2f - rdowm;
            float len2 = (float)len - 2f;
            // The hour hand is shortened to 0.618 of len2: ≈ 16.3 at width 64. When sec2 ≤ 0.8,
            // which is width 33 or less, the full len2 is used instead.
            float len3 = (float)(len2 * 0.618);

            //处理细时针
            if (sec2 <= 0.8) { len3 = len2; }

            //绘制粗细
            float bold;
            // The hour hand takes its thickness from rdowm, one pixel more than the minute hand's
            // sec.
            bold = rdowm;
            Point[] pp;
            
            switch (typ)
            {
                case HandType.Default:
                case HandType.Hand:
                    if (bold > 1f)
                    {
                        // Doubled for the kite shape. At width 64, 7.27 gives half-widths of
                        // (int)3.63 = 3.
                        bold = bold * 2f;
                        // The kite is built pointing straight up (negative y): tail 3 px below the
                        // centre, sides 3 px out and the tip len3 above.
                        pp = new Point[] { new Point(0,(int)(bold/2)),
                                           new Point((int)(bold/2),0),
                                           new Point(0,(int)(0 - len3)), 
                                           new Point((int)(0 - bold/2),0)};
                        // Adding back the quarter turn gives the clockwise-from-twelve angle,
                        // which is needed because the kite points up, not right. With y downward,
                        // a positive RotateTransform in degrees turns clockwise on screen.
                        arc += Math.PI / 2;
                        g.RotateTransform((float)(arc *180 / Math.PI));
                        g.FillPolygon(b, pp);
                        // Rotating back by the same angle restores the orientation before the
                        // centre translation is undone.
                        g.RotateTransform((float)((0 - arc) * 180 / Math.PI));
                    }
                    break;
                case HandType.Line:
                case HandType.Mode1:
                case HandType.Mode2:
                case HandType.Mode3:
                    if (bold > 1f)
                    {
                        p = new Pen(b, bold);
                        // Line styles use the shifted angle directly: the line runs from len3
                        // along that direction back to the centre, with pen width bold (≈ 3.63 at
                        // width 64).
                        g.DrawLine(p, new Point((int)(len3 * Math.Cos(arc)),            
                            (int)(len3 * Math.Sin(arc))), new Point(0, 0));
                        p.Dispose();
                    }
                    break;
            }

            // 坐标回归原位
            g.TranslateTransform(-siz.Width / 2f,- siz.Height / 2f);
            // Releases the brush created at the start of the call.
            b.Dispose();
        }

        /// <summary>
        /// 分针绘制
        /// </summary>        
        /// <param name="typ">指针以外情報</param>
        /// <param name="siz">长さ</param>
        /// <param name="col">色情报</param>
        /// <param name="g"></param>
        /// <param name="arc">绘制角度</param>
        public static void DrawHandMinute(HandType typ, SizeF siz, Color col, 
            Graphics g, double arc)
        {
            //原角度补正(-90도)
            arc -= Math.PI / 2;
            g.SmoothingMode = SmoothingMode.HighSpeed;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            Pen p;
            SolidBrush b = new SolidBrush(col);

            // 坐标移动
            g.TranslateTransform(siz.Width / 2f, siz.Height / 2f);
            double len;
            float sec = (float)(siz.Width / 30f + 0.5);
            float rdowm = sec + 1;// 针有延長
            
            len = siz.Width / 2f - rdowm;
            // At width 64: len = 28.37 × 0.93 ≈ 26.38 and len3 ≈ 24.38. The minute hand therefore
            // reaches well past the hour hand's ≈ 16.3 and stops inside the scale ring.
            len = len * 0.93;
            float len2 = (float)len - 2f;
            float len3 = len2 ;

            //绘制粗细
            float bold = sec;
            // The minute hand's thickness is sec, not rdowm: ≈ 2.63 at width 64, doubled to 5.27
            // for the kite, giving half-widths of 2.
            Point[] pp;

            switch (typ)
            {
                case HandType.Default:
                case HandType.Hand:
                    if (bold > 1f)
                    {
                        bold = bold * 2f;
                        pp = new Point[] { new Point(0,(int)(bold/2)),
                                           new Point((int)(bold/2),0),
                                           new Point(0,(int)(0 - len3)), 
                                           new Point((int)(0 - bold/2),0)};
                        // As for the hour hand, this restores the clockwise-from-twelve angle so
                        // the upward-built kite can be rotated into place.
                        arc += Math.PI / 2;
                        g.RotateTransform((float)(arc *180 / Math.PI));
                        g.FillPolygon(b, pp);
                        // Rotating back leaves the translation as the only change, which is undone
                        // below.
                        g.RotateTransform((float)((0 - arc) * 180 / Math.PI));
                    }
                    break;
                case HandType.Line:
                case HandType.Mode1:
                case HandType.Mode2:
                case HandType.Mode3:
                    if (bold > 1f)
                    {
                        // The line styles draw len3 out from the centre with pen width sec.
                        p = new Pen(b, bold);
                        g.DrawLine(p, new Point((int)(len3 * Math.Cos(arc)),
                            (int)(len3 * Math.Sin(arc))), new Point(0, 0));
                        p.Dispose();
                    }
                    break;
            }
            // 坐标回归原位
            g.TranslateTransform(-siz.Width / 2f, -siz.Height / 2f);
            // Releases the brush created at the start of the call.
            b.Dispose();
        }

        /// <summary>
        /// 秒针绘制
        /// </summary>        
        /// <param name="typ">指针以外情報</param>
        /// <param name="siz">长さ</param>
        /// <param name="col">色情报</param>
        /// <param name="g"></param>
        /// <param name="arc">绘制角度</param>
        public static void DrawHandSecond(HandType typ, SizeF siz, Color col, 
            Graphics g, double arc)
        {
            //原角度补正(-90도)
            arc -= Math.PI / 2;
            g.SmoothingMode = SmoothingMode.HighSpeed;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            Pen p;
            SolidBrush b = new SolidBrush(col);

            // 坐标移动
            g.TranslateTransform(siz.Width / 2f, siz.Height / 2f);

            // Every listed style takes the same thin-line path. Values not listed draw nothing but
            // still translate and restore.
            switch (typ)
            {
                case HandType.Default:
                case HandType.Line:
                case HandType.Hand:
                case HandType.Mode1:
                case HandType.Mode2:
                case HandType.Mode3:

                    double len;
                    float sec = siz.Width / 30f + 0.5f ;
                    // At width 64: pen width sec2 = 64/60 + 0.5 ≈ 1.57, and the reach is len1 = 32
                    // − 3.63 ≈ 28.37.
                    float sec2 = siz.Width / 60f + 0.5f;
                    float rdowm = sec + 1 ; //针有延長

                    len = siz.Width / 2f - rdowm;
                    float len1 = (float)len;

                    // sec2 > 1 needs a width above 30, so smaller faces get no second hand.
                    if (sec2 > 1)
                    {
                        p = new Pen(b, sec2);
                        g.DrawLine(p, new Point((int)(len1 * Math.Cos(arc)),
                            (int)(len1 * Math.Sin(arc))), new Point(0, 0));
                        p.Dispose();
                    }
                    break;
            }

            // 坐标回归原位
            g.TranslateTransform(-siz.Width / 2f, -siz.Height / 2f);
            // Releases the brush created at the start of the call.
            b.Dispose();
        }
    }
    
    /// <summary>
    /// Gives typed access to named strings in the "LedGraphics.LedResource" resources embedded in
    /// this assembly. The ResourceManager is built on first use and reused afterwards.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class LedResource
    {        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LedResource()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Created on first access and cached in resourceMan for every later lookup.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LedGraphics.LedResource", typeof(LedResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // While this is null, ResourceManager lookups use the current thread's UI culture.
                return resourceCulture;
            }
            set
            {
                // Affects every later string lookup made through this class.
                resourceCulture = value;
            }
        }
        
        internal static string asc
        {
            get
            {
                // GetString returns null when the resources have no entry with this key.
                return ResourceManager.GetString("asc", resourceCulture);
            }
        }
        
        internal static string GB2312
        {
            get
            {
                // Looked up the same way as asc, under its own key.
                return ResourceManager.GetString("GB2312", resourceCulture);
            }
        }
    }
}
