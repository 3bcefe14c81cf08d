CREATE TABLE TICKETS (ID integer, TicketID integer, TicketDate timestamp, CreateDate timestamp);
