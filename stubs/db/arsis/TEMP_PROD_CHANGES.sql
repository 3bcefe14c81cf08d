-- Arsis stand-in: the point of sale's queue of product changes (TYPE 1 new product, 2 new price).
CREATE TABLE TEMP_PROD_CHANGES (
    ID          serial PRIMARY KEY,
    CODE        varchar(30),
    TYPE        int,
    DESCRIPTION varchar(40),
    PRICE       real,
    CREATEDATE  timestamp
);
