CREATE TABLE TICKETITEMS (ID integer, IDT integer, ProductID integer, Price double precision, DiscountPrice double precision, TaxID integer, Unit double precision);
