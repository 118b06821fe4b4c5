using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace JalsaNo.Views.BusSeats
{
    /// <summary>
    /// Lays seats out in a Grid of five columns, with column 2 left empty as an aisle and four
    /// seats to a row. For example, six seats fill columns 0, 1, 3 and 4 of row 0, then columns 0
    /// and 1 of row 1.
    /// </summary>
    class SeatsGridAdapter
    {
        public bool IslastSeatFull;
        private List<SeatModel> seats = new List<SeatModel>();
        /// <summary>
        /// One recognizer is shared by every GridItem this adapter creates, so a single Tapped
        /// handler on it serves all seats.
        /// </summary>
        public TapGestureRecognizer seatGesture = new TapGestureRecognizer();
        public SeatsGridAdapter(List<SeatModel> seats, Grid grid, bool isLastSeatFull = false)
        {
            // Sorting by SeatNo makes grid position follow seat number, because InitGrid places
            // seats in list order.
            this.seats = seats.OrderBy(o => o.SeatNo).ToList();
            this.IslastSeatFull = isLastSeatFull;
            InitGrid(grid);
        }
        void InitGrid(Grid grid) {

            if (seats == null || seats.Count == 0) {
                return;
            }
           
            int cCount = 0;
            for (int i = 0; i < seats.Count; i++) {

                // The row comes from the seat index alone, since each row holds four seats.
                int rCount = i / 4;
                if (IslastSeatFull) { // realign seats to left
                    // When the last seat is full, the aisle is skipped only before the final full
                    // row. With 9 seats, seats.Count / 4 is 2, so row 0 skips column 2 but row 1
                    // uses it.
                    if (seats.Count / 4 > rCount + 1 && cCount == 2) {
                        cCount++;
                        // The decrement undoes the loop's increment, so the same seat is placed
                        // again in column 3 on the next pass.
                        i--;
                    }
                    else {

                        // Seats past the last full group of four move up one row. With 9 seats,
                        // seat index 8 would land in row 2, so it goes to row 1, column 4, and
                        // that row holds five seats across.
                        if (seats.Count / 4 == rCount) { rCount--; }//-1 Last seat to connect lower seat set
                        if (i == 0) { grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }); }//Add row definition for first seat
                        GridItem gridItem = new GridItem(seats[i]);
                        gridItem.GestureRecognizers.Add(seatGesture);
                        grid.Children.Add(gridItem, cCount, rCount);
                        cCount = cCount + 1;

                        //add definition for next row
                        if (seats.Count / 4 > rCount + 1 && cCount == 5 && i < seats.Count - 1) {
                            cCount = 0;
                            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });//Add row definition for next seat
                        }
                    }
                }
                else {
                    if (cCount == 2) {
                        cCount++;
                        i--;
                    }
                    else {
                        if (i == 0) { grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }); }
                        GridItem gridItem = new GridItem(seats[i]);
                        gridItem.GestureRecognizers.Add(seatGesture);
                        grid.Children.Add(gridItem, cCount, rCount);                        
                        cCount = cCount + 1;

                        //add definition for next row
                        if (cCount == 5 && i < seats.Count - 1) {
                            cCount = 0;
                            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        }
                    }
                }
            }
        }

        public List<SeatModel> GetReservedSeats() {
            // Returns seats whose status is MALE but whose Reserved flag is false.
            // UpdateSeatStatus sets MALE when an available seat is toggled.
            return seats.Where(s => !s.Reserved && s.SeatStatus == SeatStatus.MALE).ToList();
        }              
    }

    public class SeatModel {
        public SeatStatus SeatStatus { get; set; }
        public int SeatNo { get; set; }
        public bool Reserved { get; set; }        
    }


    public class GridItem : Grid
    {
        public SeatModel seatModel { get; set; }
        Image iconImage = new Image();
        Label seatNo = new Label();

        public GridItem(SeatModel sm) {

            seatModel = sm;
            // The one-unit padding over the black background shows as a border around the seat.
            Padding = new Thickness(1);
            iconImage.BackgroundColor = Color.White;
            seatNo.BackgroundColor = Color.Black;
            BackgroundColor = Color.Black;
            seatNo.TextColor = Color.White;
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
            iconImage.HorizontalOptions = LayoutOptions.Center;
            iconImage.VerticalOptions = LayoutOptions.Start;
            seatNo.HorizontalTextAlignment = TextAlignment.Center;
            seatNo.VerticalOptions = LayoutOptions.Start;

            if (seatModel.SeatStatus == SeatStatus.AVAILABLE)
            {
                iconImage.Source = "seat_outline.png";
            }
            else
            {
                iconImage.Source = "seat.png";
            }

            seatNo.Text = seatModel.SeatNo.ToString();
            // The icon takes the star row and the number label sizes to its text beneath it.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            Children.Add(iconImage, 0, 0);
            Children.Add(seatNo, 0, 1);
        }

        /// <summary>
        /// Switches between AVAILABLE and MALE, changing the model and the icon together. Any other
        /// status is left unchanged.
        /// </summary>
        public void UpdateSeatStatus() {
            if (seatModel.SeatStatus == SeatStatus.AVAILABLE)
            {
                seatModel.SeatStatus = SeatStatus.MALE;
                iconImage.BackgroundColor = Color.Transparent;
                iconImage.Source = "selectedseat.png";
            }
            else if (seatModel.SeatStatus == SeatStatus.MALE)
            {
                seatModel.SeatStatus = SeatStatus.AVAILABLE;
                iconImage.BackgroundColor = Color.White;                
                iconImage.Source = "seat_outline.png";
            }
            else {
                return;
            }
        }
    }
}
